/// <summary>
/// None is zero, so it is the default value.
/// </summary>
public enum SkillType
{
    None = 0,
    Poison,
    Ice,
}

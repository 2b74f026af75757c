/// <summary>
/// Eight flag kinds: a safe point, a heart, five weapons, unknown.
/// </summary>
public enum FlagType
{
    SafePoint,
    Heart,
    Shotgun,
    MachineGun,
    RPG,
    Grenade,
    AK47,
    UnknownPoint,
}

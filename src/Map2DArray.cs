/// <summary>
/// Serializable holder for a Map array; Unity serializes no nested arrays.
/// </summary>
[System.Serializable]
public class Map2DArray
{
    public Map[] maps;
}

/// <summary>
/// Serializable and empty: it holds no fields for Unity.
/// </summary>
[System.Serializable]
public class MapHorizontalPrefab
{
}

/// <summary>
/// A serializable backpack slot: item, count or ammo, weapon.
/// </summary>
[System.Serializable]
public class GameBackpackItemInfo
{
    public GameItemName gameItemName;
    public int itemCountOrAmmo;
    public bool isInfinite;
    public Weapon weapon;
}

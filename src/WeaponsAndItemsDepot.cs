/*
 * Hands out prefab instances for weapons and pickups. GetWeapon maps a GameItemName to a weapon
 * prefab, GetVirtualItems instantiates the first virtualGameItems entry with a matching name, the
 * network variant asks Photon to instantiate a resource named after the enum value, and
 * GetRandomVirtualItems picks from index bands of virtualGameItems.
 */
using UnityEngine;

public class WeaponsAndItemsDepot : Photon.PunBehaviour {

    public GameObject heartItem;
    public GameObject shotgunItem;
    public GameObject machineGunItem;
    public GameObject rpgItem;
    public GameObject grenadeItem;
    public GameObject ak47Item;
    public GameObject sniperRifleItem;
    public GameItem[] virtualGameItems;
    public GameItem[] realGameItems;
    public GameObject pistolWeapon;
    public GameObject shotgunWeapon;
    public GameObject machineGunWeapon;
    public GameObject rpgWeapon;
    public GameObject grenadeWeapon;
    public GameObject ak47Weapon;

    /// <summary>
    /// position and rotation are not used here, so each instance takes its prefab's own transform;
    /// names without a case, such as TankGun, return null.
    /// </summary>
    public GameObject GetWeapon(GameItemName gameBackpackItem, Vector3 position, Quaternion rotation)
    {
        switch (gameBackpackItem)
        {
            case GameItemName.Pistol:
                return Instantiate(pistolWeapon);
            case GameItemName.Shotgun:
                return Instantiate(shotgunWeapon);
            case GameItemName.GatlingGun:
                return Instantiate(machineGunWeapon);
            case GameItemName.RPG:
                return Instantiate(rpgWeapon);
            case GameItemName.Grenade:
                return Instantiate(grenadeWeapon);
            case GameItemName.AK47:
                return Instantiate(ak47Weapon);
        }
        return null;
    }

    public GameObject GetVirtualItems(GameItemName gameBackpackItem, Vector3 position, Quaternion rotation)
    {
        // Linear scan in array order, so the first matching entry wins; no match returns null.
        for (int i = 0; i < virtualGameItems.Length; i++)
        {
            if (virtualGameItems[i].gameItemName == gameBackpackItem)
            {
                return Instantiate(virtualGameItems[i], position, rotation).gameObject;
            }
        }
        return null;
    }

    public GameObject GetVirtualItems_NetworkInstantiate(GameItemName gameBackpackItem, Vector3 position, Quaternion rotation)
    {
        // PUN loads the prefab by this name from Resources; ToString gives the member name, e.g.
        // "Shotgun", and 0 is the group.
        return PhotonNetwork.Instantiate(gameBackpackItem.ToString(), position, rotation, 0);
    }

    public GameObject GetRandomVirtualItems(Vector3 position, Quaternion rotation)
    {
        // 0 to 24 picks indices 0 to 2, 25 to 49 picks 3 to 6, and 50 to 99 picks 9 to 25, since
        // int Range excludes its maximum. Indices 7 and 8 are never chosen, and the array needs at
        // least 26 entries.
        int randomIndex = Random.Range(0, 100);
        if (randomIndex < 25)
        {
            return Instantiate(virtualGameItems[Random.Range(0, 3)].gameObject, position, rotation);
        }
        else if (randomIndex < 50)
        {
            return Instantiate(virtualGameItems[Random.Range(3, 7)].gameObject, position, rotation);
        }
        else if (randomIndex < 100)
        {
            return Instantiate(virtualGameItems[Random.Range(9, 26)].gameObject, position, rotation);
        }
        return null;
    }
}

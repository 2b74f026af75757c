/*
 * Both overloads take a random item object from WeaponsAndItemsDepot at this point's position and
 * rotation, initialize its GameItem with this point and the given camera, set hasItem and return
 * the item. The other branch clears hasItem and returns null.
 */
using UnityEngine;

public class RandomItemsCreatePoint : Photon.PunBehaviour
{
	public bool hasItem;
	private bool wasInitialized;

	//For 之前版本單機模式使用,目前傳到Master Only.
	public GameItem InstantiateItem (int photonViewID, GameCamera gameCamera)
	{
		wasInitialized = true;
		if (Random.Range (0, 100) < 100) {
			GameObject virtualItem = GameObject.FindWithTag ("WeaponsAndItemsDepot").GetComponent<WeaponsAndItemsDepot> ().GetRandomVirtualItems (transform.position, transform.rotation);
			GameItem gameItem = virtualItem.GetComponent<GameItem> ();
			gameItem.Initialized (this, gameCamera);
			// hasItem records that this point currently holds a spawned item.
			hasItem = true;

			return gameItem;
		} else {
			hasItem = false;

			return null;
		}
	}

	//目前由MasterOnly,Random Item初始化并通知给Clients.
	public GameItem InstantiateItem (GameCamera gameCamera)
	{
		wasInitialized = true;

		if (Random.Range (0, 100) < 100) {
			//由武器地圖,得到隨機物件.
			GameObject virtualItem = GameObject.FindWithTag ("WeaponsAndItemsDepot").GetComponent<WeaponsAndItemsDepot> ().GetRandomVirtualItems (transform.position, transform.rotation);
			GameItem gameItem = virtualItem.GetComponent<GameItem> ();
			//初始化道具，但是框框不選有效性要等到item重生時再開啟
			//,注意:gameCamera為local物品.
			gameItem.Initialized (this, gameCamera);
			//此RandomItemPoint開啟生產item有效性.
			hasItem = true;

			return gameItem;
		} else {
			hasItem = false;

			return null;
		}
	}
}

/*
 * Spawns pickup items on allowed ground. Once Active is called, it looks for the GameCamera every
 * second until it finds it. While the game is in the waiting room, it drops a random item 150 to
 * 200 units from the camera and then waits 5 to 30 s before the next one. Other code can also drop
 * a random item near a given point, or a specific thrown-down item. FindInstantiatePoint searches
 * across frames and leaves its result in the shared instantiatePoint field, which each caller
 * reads after waiting on it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ItemCreater : MonoBehaviour {
	[SerializeField]
	Transform player;
	RaycastHit rayHit;
	[SerializeField]
	LayerMask layer;
	Vector3 instantiatePoint;
	WeaponsAndItemsDepot weaponsAndItemsDepot;


	[SerializeField]
	Vector2 instantiateRangeX = new Vector2(100, 2900);
	[SerializeField]
	Vector2 instantiateRangeZ = new Vector2(100, 2900);

	// Use this for initialization
	public void Active () {
		gameObject.SetActive(true);	
		// Polling stops once the camera is found; from then on, player refers to the camera's
		// transform.
		InvokeRepeating("FindPlayer" ,1, 1);
		Invoke("InstantiateItem" , 1f);
	}

	public void Reset()
	{
			gameObject.SetActive(false);	
			// Deactivating the object also stops its coroutines, and the pending spawn timer is
			// cancelled explicitly.
			CancelInvoke("InstantiateItem");
	}
	
	void FindPlayer()
	{
		GameObject cameraObj = GameObject.FindWithTag("GameCamera");
		if(cameraObj != null)
		{
			player = cameraObj.transform;
			CancelInvoke("FindPlayer");
		}
	}

	void InstantiateItem()
	{
		
		if(GameManager.gameState == GameState.OnWaittingRoom)
		{
			if(player)
			{
				StartCoroutine(InstantiateItem2());	 
			}
			else
			{
				// The integer overload of Random.Range excludes 31, so retries come after 5 to 30
				// s.
				Invoke("InstantiateItem", Random.Range(5, 31));
			}
		}
		else
		{
			Invoke("InstantiateItem", Random.Range(5, 31));
		}

	}

	 IEnumerator InstantiateItem2()
	{
		// Waiting on the search ensures instantiatePoint is filled before it is read.
		yield return StartCoroutine(FindInstantiatePoint(player.position, 150, 200));
		if(!weaponsAndItemsDepot)
		{
			weaponsAndItemsDepot = GameObject.FindWithTag("WeaponsAndItemsDepot").GetComponent<WeaponsAndItemsDepot>();
		}
		GameObject items = weaponsAndItemsDepot.GetRandomVirtualItems(Vector3.zero, Quaternion.identity);
		Vector3 position = instantiatePoint;
		// Items are lifted 1.5 units above the ground point that was hit.
		position.y += 1.5f;
		
		// Clamps the position to the spawn bounds, e.g. x 2950 becomes 2900.
		position.x = position.x < instantiateRangeX.x ? instantiateRangeX.x : position.x > instantiateRangeX.y ? instantiateRangeX.y : position.x;
		position.z = position.z < instantiateRangeZ.x ? instantiateRangeZ.x : position.z > instantiateRangeZ.y ? instantiateRangeZ.y : position.z;

		items.transform.position =  position;
		GameObject.FindWithTag("CreateManager").GetComponent<CreateManager>().AddGameItem(items.GetComponent<GameItem>());
		Invoke("InstantiateItem", Random.Range(5, 31));
	}
	
	public void InstantiateItem(Vector3 instantiatePosition, int maxRange)
	{
		StartCoroutine(InstantiateItem2(instantiatePosition, maxRange));
	}

	public void InstantiateItem_ThrowDown(GameBackpackItemInfo gameBackpackItemInfo, Vector3 instantiatePosition, Vector3 throwDownPosition)
	{
		if(!weaponsAndItemsDepot)
		{
			weaponsAndItemsDepot = GameObject.FindWithTag("WeaponsAndItemsDepot").GetComponent<WeaponsAndItemsDepot>();
		}
		// The item is created at the throw-down point, and UnloadItemEffect receives both the
		// start and the end position.
		GameObject items = weaponsAndItemsDepot.GetVirtualItems(gameBackpackItemInfo.gameItemName, throwDownPosition, Quaternion.identity);
		items.GetComponent<GameItem>().UnloadItemEffect(gameBackpackItemInfo, instantiatePosition, throwDownPosition);
	}

	IEnumerator InstantiateItem2(Vector3 instantiatePosition, int maxRange)
	{
		// A minRange of 0 lets the point fall anywhere up to maxRange from the given position.
		yield return StartCoroutine(FindInstantiatePoint(instantiatePosition, 0,  maxRange));
		Vector3 position = instantiatePoint;
		if(!weaponsAndItemsDepot)
		{
			weaponsAndItemsDepot = GameObject.FindWithTag("WeaponsAndItemsDepot").GetComponent<WeaponsAndItemsDepot>();
		}
		GameObject items = weaponsAndItemsDepot.GetRandomVirtualItems(instantiatePosition, Quaternion.identity);
		position.y += 1.5f;
		items.transform.position =  position;
		GameObject.FindWithTag("CreateManager").GetComponent<CreateManager>().AddGameItem(items.GetComponent<GameItem>());
	}

	IEnumerator FindInstantiatePoint(Vector3 originPosition, int minRange, int maxRange)
	{
		Vector3 randomPosition = Vector3.zero;
		bool finish = false;

		while (!finish)
		{
			randomPosition = MyRandom.BetweenTwoSpheresRandomPoint2D(minRange, maxRange) + originPosition;

			if(!IsOutRange(randomPosition))
			{
				// Casting down 110 units from a height of 100 covers ground from 100 down to -10.
				randomPosition.y = 100;
				// The sphere cast of radius 1 supplies the tag to test, and a thin ray then gives
				// the exact point. A point is accepted only when both hit the layer mask.
				if (Physics.SphereCast(randomPosition, 1, Vector3.down, out rayHit, 110, layer))
				{
					//如果可以地面生成
					switch (rayHit.collider.tag)
					{
						case "Lawn":
						case "Desert":
						case "Mountain":
						case "Road":
						case "Sandbeach":
							if (Physics.Raycast(randomPosition, Vector3.down, out rayHit, 110, layer))
							{
								randomPosition = rayHit.point;
								finish = true;
							}
							break;
						default:
							break;
					}
				}
			}
			// Makes one attempt per frame. The loop has no cap and keeps going until it finds a
			// point on one of the listed tags.
			yield return null;
		}
		
		instantiatePoint = randomPosition;
	}

	bool IsOutRange(Vector3 position)
	{
		// The bounds are inclusive, so only points strictly outside them are rejected.
		if(position.x < instantiateRangeX.x || position.x > instantiateRangeX.y)
		{
			return true;
		}
		if(position.z < instantiateRangeZ.x || position.z > instantiateRangeZ.y)
		{
			return true;
		}
		return false;
	}
}

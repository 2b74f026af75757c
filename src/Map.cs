/*
 * Lazily builds one map section's contents and shows or hides the whole section by its distance to
 * the game camera. A self-rescheduling CheckDistance timer activates and populates the section
 * within 1000 units and deactivates it beyond that, checking less often the farther away it is.
 * Instantiation runs at most once per Map, guarded by wasInstantiated, in a coroutine that can
 * spread prefabs over frames. Hide is refused while that coroutine runs, since deactivating the
 * object would stop it. Spawned objects outside a fixed list of ground and water pieces get a
 * GameObjectCheck, kept in gocList for ResetGOCList.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Map : MonoBehaviour {
	public GameCamera gameCamera;
	public PrefabInstantiaInfo[] prefabInstantiaInfos;
	/// <summary>
	/// Tracks the active state as set through Show and Hide; starting true means the first Hide
	/// really deactivates.
	/// </summary>
	private bool isShow=true;
	/// <summary>
	/// Public, so setting it true from outside skips instantiation; nothing here ever clears it.
	/// </summary>
	public bool wasInstantiated;
	private bool isInstantiating;

	private List<GameObjectCheck> gocList = new List<GameObjectCheck> ();

	public void Show() {
		if (isShow == false) {
			isShow = true;
			gameObject.SetActive (true);
		}
	}
	
	public void Hide() {
		if (isInstantiating == false && isShow == true) {
			isShow = false;
			gameObject.SetActive (false);
		}
	}

	void Start () {
		if (gameCamera == null) {
			gameCamera = GameObject.FindWithTag("GameCamera").GetComponent<GameCamera>();
		}

		// A random first delay of 0.01 to 6.01 s spreads the first checks of many Map components
		// over time.
		Invoke ("CheckDistance", Random.Range (0.01f, 6.01f));
	} 

	/// <summary>
	/// Instantiates if not yet done, optionally re-shows tracked children, then restarts the
	/// distance timer so the next check falls within 6.01 s.
	/// </summary>
	public void ResetCheckDistanceTime(bool instantiateOneByOne,bool resetGOCList,bool showNow) {
		InstantiateObjs (instantiateOneByOne, showNow);
		
		if(resetGOCList) {
			ResetGOCList();
		}
		
		// Cancelling first keeps a single pending CheckDistance; without it each reset would add
		// another self-repeating chain.
		CancelInvoke("CheckDistance");
		
		Invoke ("CheckDistance", Random.Range (0.01f, 6.01f));
	}

	/// <summary>
	/// This overload always re-shows tracked children; the callback runs at once if already built,
	/// otherwise when the coroutine ends.
	/// </summary>
	public void ResetCheckDistanceTime(System.Action callBack,bool instantiateOneByOne, bool showNow) {
		InstantiateObjs (callBack, instantiateOneByOne, showNow);

		ResetGOCList ();

		CancelInvoke("CheckDistance");
		
		Invoke ("CheckDistance", Random.Range (0.01f, 6.01f));
	}

	private void CheckDistance() {
		float nextTime = 1.0f;
		float randomR = 2.1f;

		int multiple = 1;

		float distance = 0;

		if (gameCamera != null) {
			// Full 3D distance, so height difference counts too.
			distance = ((gameCamera.transform.position - transform.position)).magnitude;
		}
		else {
			distance = ((gameCamera.transform.position - transform.position)).magnitude;
		}
		
		// Within 1000 units the section is shown and instantiation requested (a no-op once
		// wasInstantiated); farther away it is hidden unless still instantiating.
		if (distance < 1000.0f) {
			if(!isShow) {
				Show();
			}
			
			InstantiateObjs(false, true);
		} else {
			if(isShow) {
				Hide();
			}
		}

		// Worked: distance 2500 gives multiple 3 and randomR 5.01, so the next check comes 1 to
		// 5.01 s later; distance 500 gives multiple 1 and randomR 1.01, so about 1 s.
		multiple = Mathf.CeilToInt (distance / 1000.0f);
		randomR = (multiple - 1) * 2 + 1.01f;

		Invoke ("CheckDistance", Random.Range (nextTime, randomR));
	}

	private void InstantiateObjs(bool instantiateOneByOne,bool showNow) {
		if (showNow) {
			Show();
		}
		// Set before starting the coroutine so calls arriving while it runs do not start a second
		// pass.
		if (wasInstantiated == false) {
			wasInstantiated = true;

			StartCoroutine(InstantiateObjs2(instantiateOneByOne));
		}
	}

	private void InstantiateObjs(System.Action callBack,bool instantiateOneByOne, bool showNow) {
		if (showNow) {
			Show();
		}
		if (wasInstantiated == false) {
			wasInstantiated = true;

			StartCoroutine(InstantiateObjs2(callBack, instantiateOneByOne));
		}
		else {
			// Already built: the callback runs synchronously, before this method returns.
			callBack();
		}
	}

	private IEnumerator InstantiateObjs2(bool instantiateOneByOne) {
		isInstantiating = true;

		for(int i=0;i<prefabInstantiaInfos.Length;i++) {
			GameObject go = Instantiate(prefabInstantiaInfos[i].prefab);
			// Parent is set before the local values so position, rotation and scale are relative
			// to that parent.
			go.transform.parent = prefabInstantiaInfos[i].parent.transform;
			go.transform.localPosition = prefabInstantiaInfos[i].localPosition;
			go.transform.localEulerAngles = prefabInstantiaInfos[i].localEulerAngle;
			go.transform.localScale = prefabInstantiaInfos[i].localSize;
			// Instantiate appends "(Clone)" to names, so these cases are prefab names plus that
			// suffix, matched case-sensitively; any other name gets a GameObjectCheck.
			switch(go.name) {
			case "Env_Seawall_Straight(Clone)":
			case "Env_Beach_Straight_Long(Clone)":
			case "Env_Beach_Straight(Clone)":
			case "Env_Beach_Straight1(Clone)":
			case "Env_Beach_StraightShape2(Clone)":
			case "Desert(Clone)":
			case "Lawn(Clone)":
			case "Lawn(40X80)(Clone)":
			case "Lawn(40X320)(Clone)":
			case "Lawn(80X480)(Clone)":
			case "Lawn(80X800)(Clone)":
			case "Lawn(80X1000)(Clone)":
			case "Lawn(120X120)(Clone)":
			case "Lawn(120x160)(Clone)":
			case "LawN(120X440)(Clone)":
			case "Lawn(120x480)(Clone)":
			case "Lawn(160X120)(Clone)":
			case "Lawn(160X280)(Clone)":
			case "Lawn(160x1000)(Clone)":
			case "Lawn(200X280)(Clone)":
			case "Lawn(200X320)(Clone)":
			case "Lawn(200X360)(Clone)":
			case "Lawn(200X400)(Clone)":
			case "Lawn(240x200)(Clone)":
			case "Lawn(320X40)(Clone)":
			case "Lawn(360X120)(Clone)":
			case "Lawn(400X400)(Clone)":
			case "Lawn(560X320)(Clone)":
			case "Lawn(680x160)(Clone)":
			case "Lawn(760X200)(Clone)":
			case "Lawn(920X40)(Clone)":
			case "Lawn(920X120)(Clone)":
			case "Lawn(920X200)(Clone)":
			case "hu(Clone)":
			case "Env_Water_Tile_02(Clone)":
			case "Env_Water_Tile_01(Clone)":
			case "QiPao(Clone)":
			case "road_square_mesh(Clone)":
				break;
			default:
				gocList.Add(go.AddComponent<GameObjectCheck>());
				break;
			}
			// Yielding after each object spreads the work over frames; without it the whole loop
			// finishes in the first frame.
			if(instantiateOneByOne) {
				yield return null;
			}
		}

		isInstantiating = false;
	}

	private IEnumerator InstantiateObjs2(System.Action callBack, bool instantiateOneByOne) {
		isInstantiating = true;
		
		for(int i=0;i<prefabInstantiaInfos.Length;i++) {
			GameObject go = Instantiate(prefabInstantiaInfos[i].prefab);
			go.transform.parent = prefabInstantiaInfos[i].parent.transform;
			go.transform.localPosition = prefabInstantiaInfos[i].localPosition;
			go.transform.localEulerAngles = prefabInstantiaInfos[i].localEulerAngle;
			go.transform.localScale = prefabInstantiaInfos[i].localSize;
			switch(go.name) {
			case "Env_Seawall_Straight(Clone)":
			case "Env_Beach_Straight_Long(Clone)":
			case "Env_Beach_Straight(Clone)":
			case "Env_Beach_Straight1(Clone)":
			case "Env_Beach_StraightShape2(Clone)":
			case "Desert(Clone)":
			case "Lawn(Clone)":
			case "Lawn(40X80)(Clone)":
			case "Lawn(40X320)(Clone)":
			case "Lawn(80X480)(Clone)":
			case "Lawn(80X800)(Clone)":
			case "Lawn(80X1000)(Clone)":
			case "Lawn(120X120)(Clone)":
			case "Lawn(120x160)(Clone)":
			case "LawN(120X440)(Clone)":
			case "Lawn(120x480)(Clone)":
			case "Lawn(160X120)(Clone)":
			case "Lawn(160X280)(Clone)":
			case "Lawn(160x1000)(Clone)":
			case "Lawn(200X280)(Clone)":
			case "Lawn(200X320)(Clone)":
			case "Lawn(200X360)(Clone)":
			case "Lawn(200X400)(Clone)":
			case "Lawn(240x200)(Clone)":
			case "Lawn(320X40)(Clone)":
			case "Lawn(360X120)(Clone)":
			case "Lawn(400X400)(Clone)":
			case "Lawn(560X320)(Clone)":
			case "Lawn(680x160)(Clone)":
			case "Lawn(760X200)(Clone)":
			case "Lawn(920X40)(Clone)":
			case "Lawn(920X120)(Clone)":
			case "Lawn(920X200)(Clone)":
			case "hu(Clone)":
			case "Env_Water_Tile_02(Clone)":
			case "Env_Water_Tile_01(Clone)":
			case "QiPao(Clone)":
			case "road_square_mesh(Clone)":
				break;
			default:
				gocList.Add(go.AddComponent<GameObjectCheck>());
				break;
			}
			if(instantiateOneByOne) {
				yield return null;
			}
		}

		isInstantiating = false;

		// Runs after isInstantiating is cleared, so the callback is free to Hide the map.
		callBack ();

		yield return null;
	}

	private void ResetGOCList() {
		// Calls Show on every tracked GameObjectCheck; before instantiation the list is empty and
		// nothing happens.
		for(int i=0;i<gocList.Count;i++) {
			gocList[i].Show();
		}
	}
}

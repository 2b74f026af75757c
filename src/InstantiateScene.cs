/*
 * Starts the big-world scene: it picks one 1000-unit map block, loads it, and searches for a spawn
 * point near its center. It then creates the networked player and initialises CreateManager. Each
 * step starts from the previous step's callback.
 */
using Photon;
using UnityEngine;

/// <summary>
/// 实例化场景. 游戏开始后立即执行
/// </summary>
public class InstantiateScene : PunBehaviour
{
	public GameObject bornPointRoot;
	public CreateManager createManager;
	[SerializeField]
	PlayerCreater playerCreater;
	[SerializeField]
	MapsManager mapsManager;
	[SerializeField]
	PlantAndStoneCreater plantAndStoneCreater;

	[SerializeField]
	GameManager gameManager;
	[SerializeField]
	GameCamera gameCamera;
	[SerializeField]
	PoisonGas poisonGas;

	[SerializeField]
	Vector3 centerPosition;
	[SerializeField]
	Vector3 randomPosition;
	[SerializeField]
	Vector2 mapSizeX = new Vector2(0, 4000);
	[SerializeField]
	Vector2 mapSizeZ = new Vector2(0, 4000);

	void Awake()
	{
		GameManager.gameState = GameState.OnBigWorld;
	}

	void Start () {
		RandomMapAndShow();
	}

	///<summary>
	///随机大地图板块
	///</summary>
	public void RandomMapAndShow()
	{
		// Seeding with the team ID and the room name gives the same block to everyone on a team in
		// the same room. The fixed hash makes all processes agree on the seed.
		Random.InitState(FixedHash(PlayerInformation.MyTeamID) + FixedHash(PhotonNetwork.room.Name));
		Debug.Log("随机地图板块");
		
		centerPosition = new Vector3(Random.Range(0, mapSizeX.y), 0, Random.Range(0, mapSizeZ.y));

		Vector2 mapPoint = new Vector2();
		// The random point is snapped to the center of its block: x 2345 gives block 2 and center
		// 2500.
		mapPoint.x = Mathf.FloorToInt(centerPosition.x / 1000);
		mapPoint.y = Mathf.FloorToInt(centerPosition.z / 1000);

		centerPosition.x = mapPoint.x * 1000 + 500;
		centerPosition.z = mapPoint.y * 1000 + 500;

		randomPosition = centerPosition;
		gameCamera.SetPosition(randomPosition);
		// FindInstantiatePoint runs only after the map block reports that it is shown.
		mapsManager.ShowMap((int)mapPoint.x, (int)mapPoint.y, FindInstantiatePoint);
	}

	// The same value for the same characters in every process, as the engine's string hash gives.
	static int FixedHash(string text)
	{
		int hash = 0;
		// In the default unchecked context, overflow wraps. For example, "ab" gives 97*31 + 98 =
		// 3105.
		foreach (char c in text) hash = hash * 31 + c;
		return hash;
	}

	///<summary>
	///寻找生成点
	///</summary>
	void FindInstantiatePoint()
	{
		Debug.Log("找出可玩家可生成点   " + randomPosition);
		// 100 is the search radius passed to PlayerCreater.
		playerCreater.FindInstantiatePoint(randomPosition, 100, MoveCameraAndInstantiatePlayer);
	}
	
	///<summary>
	///摄像机移动至,生成玩家,初始化角色实例植被与岩石
	///</summary>
	///<param name="_randomPosition"></param>
	void MoveCameraAndInstantiatePlayer(Vector3 _randomPosition)
	{
		Debug.Log("生成玩家   " + randomPosition);
		GameObject player = PhotonNetwork.Instantiate("Human", _randomPosition, Quaternion.identity, 0);
		player.GetComponent<Human>().Initialized(true, false);

		gameCamera.SetPosition(randomPosition);
		createManager.Initialized();
	}

	void CloseLogo()
	{
		gameManager.DestroyLogo();
		gameManager.StartGameButtonOpen();
	}
}

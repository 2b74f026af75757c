/*
 * Starts the waiting-room scene: it sets the game state, joins the chat channel named after the
 * room, and picks an unseeded random point within the map bounds. It then asks PlayerCreater for a
 * spawn point near that point. Once one is found, it creates the networked player, initialises
 * CreateManager, runs the tutorial check and activates the simulated event system.
 */
using Photon;
using UnityEngine;

/// <summary>
/// 实例化场景. 游戏开始后立即执行
/// </summary>
public class InstantiateScene_WaittingRoom : PunBehaviour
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
	GameTutorial gameTutorial;
	[SerializeField]
	SimulationEventSystem simulationEventSystem;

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
		GameManager.gameState = GameState.OnWaittingRoom;
		// The room name doubles as the chat channel, so everyone in the room shares it.
		PlayerInformation.MyRoomChannel = PhotonNetwork.room.Name;
		ChatHandler.Instance.JoinRoomChannel(PlayerInformation.MyRoomChannel);
	}

	void Start () {
		RandomMapAndShow();
	}

	///<summary>
	///随机大地图板块
	///</summary>
	public void RandomMapAndShow()
	{
		Debug.Log("随机地图板块");
		
		randomPosition = new Vector3(Random.Range(mapSizeX.x, mapSizeX.y), 0, Random.Range(mapSizeZ.x, mapSizeZ.y));

		# region  随机玩家出生点
		// No map block is loaded here; the search starts straight away, with a radius of 50.
		gameCamera.SetPosition(randomPosition);
		FindInstantiatePoint();
		# endregion
	}

	///<summary>
	///寻找生成点
	///</summary>
	void FindInstantiatePoint()
	{
		Debug.Log("找出可玩家可生成点   " + randomPosition);
		playerCreater.FindInstantiatePoint(randomPosition, 50, MoveCameraAndInstantiatePlayer);
	}
	
	///<summary>
	///摄像机移动至,生成玩家,初始化角色实例植被与岩石
	///</summary>
	///<param name="_randomPosition"></param>
	void MoveCameraAndInstantiatePlayer(Vector3 _randomPosition)
	{
		Debug.Log("生成玩家   " + _randomPosition);
		GameObject player = PhotonNetwork.Instantiate("Human", _randomPosition, Quaternion.identity, 0);
		player.GetComponent<Human>().Initialized(true, false);

		gameCamera.SetPosition(randomPosition);
		createManager.Initialized();

		// These steps run only after the player exists.
		gameTutorial.CheckTutorialWasFinished();
		simulationEventSystem.Active();
	}

	void CloseLogo()
	{
		gameManager.DestroyLogo();
		gameManager.StartGameButtonOpen();
	}
}

/*
 * Drives a gas zone that shrinks and moves on a timeline fixed in advance and paced by a shared
 * clock. Awake seeds the random generator, picks a start point, and precomputes each step's target
 * centre and start time. The master client then starts a network-based clock and sends its start
 * time to the other clients through a buffered RPC. Update adds frame time to totalPassTime and
 * picks the current step; every five seconds the clock is corrected from PhotonNetwork.time.
 * FixedUpdate turns that time into size, position and texture motion, and the trigger callbacks
 * notify cars and humans that cross the boundary.
 */
using UnityEngine;

public class PoisonGas : Photon.PunBehaviour
{
	[SerializeField]
	private float maxSize = 25;
	[SerializeField]
	private float minSize = 1;
	[SerializeField]
	private float moveSpeed = 1;
	[SerializeField]
	private SafePoint safePoint;

	//目前地圖中心位置.
	[SerializeField]
	private Vector3 centerPosition;
	//惡毒氣體For MyTransform.
	private Transform myTransform;
	//惡毒氣體權限(與safeTexture同步化).
	private float nowSize;
	//隨機產生中心點之範圍值.
	[SerializeField]
	private Vector2 moveRangeX;
	[SerializeField]
	private Vector2 moveRangeY;
	//目標中心點.
	[SerializeField]
	private Vector3 targetPosition;
	//從最大範圍縮到縮到最小範圍使用的時間(單位：分鐘).
	public float toMinimumSizeUsedTime_Minute;
	//每秒要縮小的值.
	public float reduceSpeedPerSecond;
	private bool active;
	//Material.
	[SerializeField]
	private Material myMaterial;
	//Texture縮放程度,value越大,貼圖越小(建議大圖用小數值,小圖用大數值)取得Material時數值為Material原本值.
	[SerializeField]
	private float textureScale;
	//Size與MainTexture縮放比例.
	private float textureScaleRate;
	//代表現在是否需要被同步資料化,RPC後只有true才會去做同步化.
	private bool needUpdateData;
	//數據化主機端傳過來的Step(類似封鎖區Lv1,Lv2,Lv3...).
	[SerializeField]
	private int step;
	//每個大區域各自格數.
	[SerializeField]
	private float[] sizeOfStep;
	//資料化後每個大區域各自座標.
	[SerializeField]
	private Vector3[] targetPositionOfStep;
	//資料化後每個大區域各自移動開始時間.
	[SerializeField]
	private float[] startTimeOfStep;
	//最後一次網路連線時間.
	[SerializeField]
	private double lastNetworkTime;
	//客戶端遊戲總遊玩時間.
	[SerializeField]
	private double realTotalPassTime;
	//Update時時間(此遊戲自訂一種繼承PassTime方式).
	[SerializeField]
	private double totalPassTime;
	//安全區材質物件.
	[SerializeField]
	private Transform poisonGas_SafeTexture;
	//目前大區域遊戲總需移動的量.
	private float totalDistanceOfNowStep;
	//30(開始前半分鐘)+(step-1)*pauseTimeOfStep.
	private float totalPausePassTime;

	public float pauseTimeOfStep = 45;

	[SerializeField]
	private PoisonGasTextures poisonGasTextures_Poison;
	[SerializeField]
	private PoisonGasTextures poisonGasTextures_Safe;
	[SerializeField]
	private UILabel debug_UILabel;
	[SerializeField]
	private UILabel debug_UILabel2;
	[SerializeField]
	private UILabel debug_UILabel3;

	//惡毒氣體貼圖縮放比例,慢慢放大.
	private Vector2 scaleVector2;
	//惡毒氣體貼圖偏移比例,慢慢放大.
	private Vector2 offsetVector2;
	[SerializeField]
	private Vector2 offsetVector2Speed;
	//漩渦圖.
	[SerializeField]
	private Renderer wuRenderer;
	//漩渦圖.
	[SerializeField]
	private Renderer wu2Renderer;
	[SerializeField]
	private float wu2Speed;
	private Vector2 wu2OffsetVector2;

	private bool once = true;
	void Awake ()
	{
		//取得Transform.
		myTransform = transform;
		myMaterial.mainTextureScale = new Vector2 (textureScale, textureScale);
		// Ratio of texture tiling to gas size, so tiling equals textureScale at full size. For
		// example, textureScale 5 and maxSize 25 give 0.2, and MaterialScale then sets a tiling of
		// 2 when nowSize is 10.
		textureScaleRate = textureScale / maxSize;

		nowSize = maxSize;
		gameObject.SetActive (true);

		Invoke ("ShowRenderer", 1f);

		//計算從最大到最小之圓滿縮到最小要降低的速度.
		reduceSpeedPerSecond = (maxSize - minSize) / (toMinimumSizeUsedTime_Minute * 60);

		// reduceSpeedPerSecond must already be set here because InitializedData and
		// GetRandomCenterPoint divide by it; maxSize 25, minSize 1 and 4 minutes give 24 / 240 =
		// 0.1 per second. RandomStartPosition runs before InitializedData because step 0's target
		// is offset from the position it sets.
		step = 0;
		//隨機數種子.
		Random.InitState (GameManager.gameRandomSeed);
		//取得隨機中心點位置.
		RandomStartPosition ();
		//初始化計算各資料.
		InitializedData ();

		//初始化遊戲時間，並開始計算.
		if (PhotonNetwork.isMasterClient) {
			// Only the master starts the clock, three seconds after Awake; other clients start
			// theirs when RPCInitializedPoisonGas arrives.
			Invoke ("Initialized", 3.0f);
		}
	} 

	//初始化遊戲時間，並開始計算.
	void Initialized ()
	{
		//local client計算封鎖時間.
		lastNetworkTime = PhotonNetwork.time;
		realTotalPassTime = 0;
		InvokeRepeating ("CalculateRealTotalPassTime", 5.0f, 5.0f);

		//告訴其他人可以開始惡毒的氣體計時了.
		photonView.RPC ("RPCInitializedPoisonGas", PhotonTargets.OthersBuffered, (float)PhotonNetwork.time);
	}

	void Initialized_LocalTest ()
	{
		//local client計算封鎖時間.
		lastNetworkTime = PhotonNetwork.time;
		realTotalPassTime = 0;
	}

	//初始化遊戲時間，並開始計算.
	[PunRPC]
	void RPCInitializedPoisonGas (float _startNetworkTime)
	{
		//得到最初始優先傳來的網路時間.
		lastNetworkTime = _startNetworkTime;

		//端口時間，但封鎖時間要從最初始優先開始.
		if ((PhotonNetwork.time - lastNetworkTime) < 0) {
			// A negative difference, where current network time is below the received start, is
			// handled by the constant minus the start plus the current time. Because the RPC is
			// buffered, a client that joins later still gets the master's start time and begins
			// with all elapsed time counted.
			realTotalPassTime = 4294967.5 - lastNetworkTime + PhotonNetwork.time;
		} else {
			realTotalPassTime = PhotonNetwork.time - lastNetworkTime;
		}

		lastNetworkTime = PhotonNetwork.time;

		//設置PassTime.
		totalPassTime = realTotalPassTime;

		//開始繼續計算遊戲時間進度.
		InvokeRepeating ("CalculateRealTotalPassTime", 5.0f, 5.0f);
	} 

	//初始化計算各資料.
	void InitializedData ()
	{
		// Index i holds the target and start time of step i + 1. Each start time is the previous
		// start plus the previous step's shrink time plus pauseTimeOfStep. With maxSize 25, sizes
		// 15, 8, 3, speed 0.1 and pause 45, the starts are 30, 30 + 100 + 45 = 175, and 175 + 70 +
		// 45 = 290.
		targetPositionOfStep = new Vector3[sizeOfStep.Length];
		startTimeOfStep = new float[sizeOfStep.Length];

		for (int i = 0; i < targetPositionOfStep.Length; i++) {
			//算出目標中心點.
			targetPositionOfStep [i] = GetRandomCenterPoint (i);

			//算出目標開始總時間.
			if (i == 0) {
				startTimeOfStep [0] = 30;
			} else if (i == 1) {
				startTimeOfStep [i] = ((maxSize - sizeOfStep [0]) / reduceSpeedPerSecond + startTimeOfStep [i - 1] + pauseTimeOfStep);
			} else {
				startTimeOfStep [i] = ((sizeOfStep [i - 2] - sizeOfStep [i - 1]) / reduceSpeedPerSecond + startTimeOfStep [i - 1] + pauseTimeOfStep);
			}
		}
	}

	//取得隨機中心點位置.
	void RandomStartPosition ()
	{
		//產生一個隨機點.
		myTransform.position = centerPosition + MyRandom.BetweenTwoCubesRandomPoint2D ((int)(moveRangeX.x * 0.5f), (int)(moveRangeX.y * 0.5f));
	}

	//計算出總共時間(每5秒由master client提供重複開始時間).
	void CalculateRealTotalPassTime ()
	{
		//避免Overflow.
		if ((PhotonNetwork.time - lastNetworkTime) < 0) {
			// Adds only the network time since the last call, then overwrites totalPassTime, which
			// corrects the frame-time sum kept by Update.
			realTotalPassTime += 4294967.5 - lastNetworkTime + PhotonNetwork.time;
		} else {
			realTotalPassTime += PhotonNetwork.time - lastNetworkTime;
		}

		lastNetworkTime = PhotonNetwork.time;

		//設置PassTime.
		totalPassTime = realTotalPassTime;
	}

	//等第一階段安全區圖外走完暫停.
	public void Pause ()
	{
		active = false;
	}

	//啟動并第一階段安全區圖外走完.
	public void Active ()
	{
		if (!active) {
			active = true;
			//安全區顯示.
			poisonGas_SafeTexture.gameObject.SetActive (true);
			safePoint.Active ();
			// Moving the safe texture under the gas's parent keeps the gas's own scaling and
			// movement from carrying it along; SetNowStep places and scales it directly.
			poisonGas_SafeTexture.parent = transform.parent;
		}
	}

	//歸零.
	public void Reset ()
	{
		gameObject.SetActive (false);
		HideRenderer ();

		once = true;
		active = false;
		CancelInvoke ("ChangeCenterPoint");
	}

	//算出目標中心點(與每一層之間的數值.
	Vector3 GetRandomCenterPoint (int _step)
	{
		// The radius argument is the step's shrink time times moveSpeed, the same distance Move
		// covers during that time. With the numbers above, step 0 uses 10 / 0.1 * 1 = 100 from the
		// start point, and step 1 uses 70 from step 0's target.
		if (_step == 0) {
			//第一步驟是與目前的位置.
			return myTransform.position + MyRandom.SpheresSideRandomPoint2D ((maxSize - sizeOfStep [0]) / reduceSpeedPerSecond * moveSpeed);
		} else {
			//接下來是與上一次目標的位置.
			return (targetPositionOfStep [_step - 1] + MyRandom.SpheresSideRandomPoint2D ((sizeOfStep [_step - 1] - sizeOfStep [_step]) / reduceSpeedPerSecond * moveSpeed));
		}
	}

	void SendBroadcast (GameBroadcastEventType gameBroadcastEventType, string who)
	{
		GameObject clientBroadcastSystemGameObject = GameObject.FindWithTag ("BroadcastSystem");
		if (clientBroadcastSystemGameObject) {
			clientBroadcastSystemGameObject.GetComponent<BroadcastSystem> ().AddNewBroadcastMessage (gameBroadcastEventType, who);
		}
	}

	void Update ()
	{
		//PassTime計算.
		totalPassTime += Time.deltaTime;

		//離開飛機30Ｓ後開啟.
		if (!active && totalPassTime >= 30) {
			Active ();
		}

		if (active) {
			// The scan runs from the last start time down and stops at the first one reached, so
			// step is the highest passed index counted from 1; at 200 seconds with starts 30, 175
			// and 290, this gives step 2. FixedUpdate and Move index with step - 1, which relies
			// on activation and the first start time both falling at 30 seconds.
			for (int i = startTimeOfStep.Length - 1; i >= 0; i--) {
				if (totalPassTime >= startTimeOfStep [i]) {
					SetNowStep (i + 1);
					break;
				}
			}
		}
	}

	//設定目前大區域.
	void SetNowStep (int _step)
	{
		if (step != _step) {

			step = _step;
			//更换安全区.
			poisonGas_SafeTexture.transform.position = targetPositionOfStep [step - 1];
			poisonGas_SafeTexture.transform.localScale = new Vector3 (sizeOfStep [step - 1], 1, sizeOfStep [step - 1]);
			//算出現在需要位移的距離.
			totalDistanceOfNowStep = (targetPositionOfStep [step - 1] - transform.position).magnitude;
			// This is the time not spent shrinking before this step: 30 seconds before the first
			// step plus one pause per finished step, for example 75 for step 2.
			totalPausePassTime = 30 + (step - 1) * pauseTimeOfStep;

			//通知已下達安全區改變消息.
			SendBroadcast (GameBroadcastEventType.PoisonGasStartMoving, "");
			poisonGasTextures_Poison.SetStep (step - 1);
			poisonGasTextures_Safe.SetStep (step - 1);
		}
	}

	//惡毒氣體更新,For safe texture 相連關係(讓中心與縮放程度一起同步化).
	void FixedUpdate ()
	{
		if (active) {
			// Size falls linearly with non-paused time and is held at the step's size until the
			// next step starts. At 130 seconds it is 25 - 100 * 0.1 = 15 and stays 15 through the
			// pause. At 175, step 2 subtracts 75 instead of 30, so the size resumes from 15
			// without a jump.
			nowSize = maxSize - (float)((totalPassTime - totalPausePassTime) * reduceSpeedPerSecond);
			//畫面判顯示用最終邊界.
			nowSize = (nowSize < sizeOfStep [step - 1]) ? sizeOfStep [step - 1] : (nowSize);
			//设置惡毒氣體大小.
			myTransform.localScale = new Vector3 (nowSize, 0.1f, nowSize);
			//移動.
			Move ();
			SafePointFollowPoisonGas ();
			//縮放貼圖.
			MaterialScale ();
			//Offset貼圖.
			MaterialOffset ();

			//旋轉漩渦.
			RotateWu ();
		}
	}

	//讓安全距離跟著中心點走.
	void SafePointFollowPoisonGas ()
	{
		Vector3 pos = myTransform.position;
		pos.y = 1.5f;
		safePoint.transform.position = pos;
	}

	//變動材質.
	void MaterialScale ()
	{
		//但size到最小時會造成複疊，導致放置惡毒氣體到目標地時該處複疊，產生問題，因此做此限制.
		if (nowSize != minSize) {
			scaleVector2.x = textureScaleRate * nowSize;
			scaleVector2.y = textureScaleRate * nowSize;
			myMaterial.mainTextureScale = scaleVector2; 
		}
	}

	void MaterialOffset ()
	{
		//但size到最小時會造成複疊，導致放置惡毒氣體到目標地時該處複疊，產生問題，因此做此限制.
		if (nowSize != minSize) {
			//Update Offset.
			offsetVector2.x += Time.deltaTime * offsetVector2Speed.x;
			offsetVector2.y += Time.deltaTime * offsetVector2Speed.y;

			//檢查是否符合小於1.
			offsetVector2.x = ((offsetVector2.x > 1.0f) ? (0.0f) : (offsetVector2.x));
			offsetVector2.y = ((offsetVector2.y > 1.0f) ? (0.0f) : (offsetVector2.y));

			myMaterial.mainTextureOffset = offsetVector2;
		}
	}

	void RotateWu ()
	{
		//但size到最小時會造成複疊，導致放置惡毒氣體到目標地時該處複疊，產生問題，因此做此限制.
		if (nowSize != minSize) {
			wu2OffsetVector2.x += Time.deltaTime * wu2Speed;
			wu2OffsetVector2.x = ((wu2OffsetVector2.x > 1.0f) ? (0.0f) : (wu2OffsetVector2.x));
			wu2Renderer.material.mainTextureOffset = wu2OffsetVector2;
		}
	}

	void OnTriggerEnter (Collider other)
	{
		// Entering this trigger calls ExitPoisonGas and leaving it calls EnterPoisonGas, so the
		// volume counts as outside the gas; colliders without an attached Rigidbody are ignored.
		switch (other.tag) {
		case "Car":
			if (other.attachedRigidbody != null) {
				Car car = other.attachedRigidbody.GetComponent<Car> ();
				car.ExitPoisonGas ();
			}
			break;
		case "Human":
			if (other.attachedRigidbody != null) {
				Human player = other.attachedRigidbody.GetComponent<Human> ();
				player.ExitPoisonGas ();
			}
			break;
		}
	}

	void OnTriggerExit (Collider other)
	{
		switch (other.tag) {
		case "Car":
			if (other.attachedRigidbody != null) {
				Car car = other.attachedRigidbody.GetComponent<Car> ();
				car.EnterPoisonGas ();
			}
			break;
		case "Human":
			if (other.attachedRigidbody != null) {
				Human player = other.attachedRigidbody.GetComponent<Human> ();
				player.EnterPoisonGas ();
			}
			break;
		}
	}

	void ShowRenderer ()
	{
		//因為有框選問題,所以讓物件不可視但框不選,讓框失效,缺點是低端手機會感到耗計算在畫面外,但是不影響所有動態效果.
		wuRenderer.enabled = true;
		wu2Renderer.enabled = true;
	}

	void HideRenderer ()
	{
		//因為有框選問題,所以讓物件不可視但框不選,讓框失效,缺點是低端手機會感到耗計算在畫面外,但是不影響所有動態效果.
		wuRenderer.enabled = false;
		wu2Renderer.enabled = false;
	}

	//开始移动.
	void Move ()
	{
		// Movement runs along the line from the target to the current position, with y dropped.
		// The remaining distance is the step's starting distance minus moveSpeed times the time
		// since the step began, floored at 0: with 100 units, speed 1 and 40 seconds in, the gas
		// sits 60 units from the target.
		Vector3 track = (myTransform.position - targetPositionOfStep [step - 1]).normalized;
		track.y = 0;
		float leftDistance = totalDistanceOfNowStep - (float)(totalPassTime - startTimeOfStep [step - 1]) * moveSpeed;
		Debug.Log ("leftDistance:" + leftDistance + "totalDistanceOfNowStep:" + totalDistanceOfNowStep + "totalPassTime:" + totalPassTime + "startTimeOfStep[step - 1]:" + startTimeOfStep [step - 1] + "moveSpeed:" + moveSpeed);
		leftDistance = (leftDistance < 0) ? (0) : (leftDistance);
		//加入固定時間的位移移動.
		myTransform.position = targetPositionOfStep [step - 1] + leftDistance * track;
	}
}

/*
 * Synchronises a character's position and look direction over Photon, using the same 110-unit
 * camera-distance split into syncRate 0 or 1. Remote copies lerp toward the received position when
 * near and snap to it when far. Either way, every physics step they apply the look direction
 * through HumanControl.
 */
using UnityEngine;

public class NetworkHuman : Photon.PunBehaviour {
	private Transform bodys;
	private Rigidbody rb;
	private HumanControl humanControl;

	private Vector3 correctPlayerPos;
	private Vector3 lookDirection;

	private Vector3 currentVelocity;
	private float updateTime;
	
	private Transform gameCamera;
	private float syncRate;
	private float lastSyncTime;

	void Awake () {
		// Requires Human, HumanControl and Rigidbody on the same object, with Human's bodys
		// assigned.
		bodys = GetComponent<Human>().bodys.transform;
		humanControl = GetComponent<HumanControl> ();
		rb = GetComponent<Rigidbody>();
		gameCamera = GameObject.FindWithTag ("GameCamera").transform;

		Invoke ("CheckDistance", Random.Range (0.0f, 1.01f));
	}

	/// <summary>
	/// Setting the target together with the transform keeps a remote FixedUpdate from pulling the
	/// object back toward the old target.
	/// </summary>
	public void SetPosition(Vector3 position) {
		correctPlayerPos = position;
		transform.position = correctPlayerPos;
	}

	private void CheckDistance() {
		// Unlike the car version, this only changes syncRate and the check interval; the component
		// stays enabled.
		syncRate = Mathf.Clamp (Mathf.FloorToInt(((gameCamera.position - transform.position)).magnitude / 110.0f), 0, 1);

		Invoke ("CheckDistance", syncRate);
	}

	public void FixedUpdate() {
		if (!photonView.isMine) {
			if(syncRate==0) {
				transform.position = Vector3.Lerp (transform.position, correctPlayerPos, Time.deltaTime * 10f);
				humanControl.Look (lookDirection);
			}
			else {
				transform.position = correctPlayerPos;
				humanControl.Look (lookDirection);
			}
		}
	}

	private void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info) {
		// At syncRate 1, calls less than a second after the last sync are ignored on both the
		// sending and receiving side.
		if (Time.time - lastSyncTime >= syncRate) {
			if (stream.isWriting) {
				stream.SendNext (transform.position);
				stream.SendNext (humanControl.lookDirection);
				
				lastSyncTime = Time.time;
				
				correctPlayerPos = transform.position;
			}
			else {
				correctPlayerPos = (Vector3)stream.ReceiveNext ();
				lookDirection = (Vector3)stream.ReceiveNext();
				updateTime = Time.time;
				
				lastSyncTime = Time.time;
			}
		}
	}
}

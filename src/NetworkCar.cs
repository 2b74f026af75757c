/*
 * Synchronises a car's rigidbody over Photon, with detail depending on distance. CheckDistance
 * sets syncRate to 0 when the game camera is within 110 units and to 1 beyond, enabling this
 * component near and disabling it far. The owner sends position, rotation and velocity. Near
 * remote copies extrapolate and smooth toward the received state in FixedUpdate, while far copies
 * snap to each accepted update.
 */
using UnityEngine;

public class NetworkCar : Photon.PunBehaviour {
	private Rigidbody rb;

	private Vector3 correctPlayerPos;
	private Quaternion correctPlayerRot;

	private Vector3 currentVelocity;
	private float updateTime;

	private Transform gameCamera;
	private float syncRate;
	private float lastSyncTime;

	void Awake () {
		rb = GetComponent<Rigidbody>();
		correctPlayerPos = transform.position;
		correctPlayerRot = transform.rotation;

		currentVelocity = rb.velocity;
		updateTime = Time.time;

		gameCamera = GameObject.FindWithTag ("GameCamera").transform;

		Invoke ("CheckDistance", Random.Range (0.0f, 1.01f));
	}

	private void CheckDistance() {
		// Worked: distance 50 gives floor(0.45) = 0; distance 300 gives floor(2.7) = 2, clamped to
		// 1. The value also serves as the next check delay, so near cars are rechecked with zero
		// delay.
		syncRate = Mathf.Clamp (Mathf.FloorToInt(((gameCamera.position - transform.position)).magnitude / 110.0f), 0, 1);
		
		if (syncRate == 0) {
			if(enabled==false) {
				enabled = true;
			}
		}
		else {
			if(enabled) {
				enabled = false;
			}
		}
		
		Invoke ("CheckDistance", syncRate);
	}

	public void FixedUpdate() {
		if (!photonView.isMine) {
			if(syncRate==0) {
				// Extrapolates as last position plus velocity times the time since it arrived;
				// velocity 10 and 0.2 s give 2 units ahead. The lerp factor deltaTime*10 then
				// closes part of the gap each step.
				Vector3 position = correctPlayerPos + currentVelocity * (Time.time - updateTime);
				rb.position = Vector3.Lerp (rb.position, position, Time.deltaTime * 10f);
				rb.rotation = Quaternion.Lerp (rb.rotation, correctPlayerRot, Time.deltaTime * 10f);
			}
		}
	}

	private void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info) {
		// With syncRate 1, updates are dropped in both directions unless a second has passed.
		if (Time.time - lastSyncTime >= syncRate) {
			if (stream.isWriting) {
				stream.SendNext (transform.position);
				stream.SendNext (transform.rotation);
				stream.SendNext (rb.velocity);
				
				// The owner records its own sent state too, so its fields match what remote copies
				// received.
				correctPlayerPos = transform.position;
				correctPlayerRot = transform.rotation;
				currentVelocity = rb.velocity;
				updateTime = Time.time;

				lastSyncTime = Time.time;
			}
			else {
				correctPlayerPos = (Vector3) stream.ReceiveNext();
				correctPlayerRot = (Quaternion) stream.ReceiveNext();
				currentVelocity = (Vector3) stream.ReceiveNext();
				updateTime = Time.time;

				lastSyncTime = Time.time;

				// Far copies skip smoothing in FixedUpdate, so they jump straight to each accepted
				// update here.
				if(syncRate != 0.0f) {
					rb.position = correctPlayerPos;
					rb.rotation = correctPlayerRot;
				}
			}
		}
	}
}

/*
 * Synchronises a rigidbody object's position, rotation and velocity over Photon on every serialize
 * call, with no distance throttle. Remote copies extrapolate from the last received position by
 * velocity times elapsed time, then lerp position and rotation toward that each physics step.
 * Unlike the car version, it moves the transform, not the rigidbody.
 */
using UnityEngine;

public class NetworkObj : Photon.PunBehaviour {
	private Rigidbody rb;

	private Vector3 correctPlayerPos;
	private Quaternion correctPlayerRot;

	private Vector3 currentVelocity;
	private float updateTime;

	void Awake () {
		rb = GetComponent<Rigidbody>();
		// Seeding the targets with the spawn pose keeps remote copies from drifting toward the
		// origin before the first update arrives.
		correctPlayerPos = transform.position;
		correctPlayerRot = transform.rotation;
	}

	public void FixedUpdate() {
		if (!photonView.isMine) {
			Vector3 position = correctPlayerPos + currentVelocity * (Time.time - updateTime);
			transform.position = Vector3.Lerp (transform.position, position, Time.deltaTime * 10f);
			transform.rotation = Quaternion.Lerp (transform.rotation, correctPlayerRot, Time.deltaTime * 10f);
		}
	}

	private void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info) {
		if (stream.isWriting) {
			stream.SendNext (transform.position);
			stream.SendNext (transform.rotation);
			stream.SendNext (rb.velocity);

			correctPlayerPos = transform.position;
			correctPlayerRot = transform.rotation;
			currentVelocity = rb.velocity;
			updateTime = Time.time;
		}
		else {
			// Reads must follow the write order above: position, rotation, velocity.
			correctPlayerPos = (Vector3) stream.ReceiveNext();
			correctPlayerRot = (Quaternion) stream.ReceiveNext();
			currentVelocity = (Vector3) stream.ReceiveNext();
			updateTime = Time.time;
		}
	}
}

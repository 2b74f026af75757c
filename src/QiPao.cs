using UnityEngine;

public class QiPao : MonoBehaviour
{
	[SerializeField]
	private ParticleSystem particleSystem;

	void OnTriggerEnter (Collider other)
	{
		// Only the car with id 0 triggers the effect. The collider's rigidbody must carry a Car.
		if (other.attachedRigidbody.GetComponent<Car> ().id == 0) {
			particleSystem.Play ();
		}
	}

	void OnTriggerExit (Collider other)
	{
		if (other.attachedRigidbody.GetComponent<Car> ().id == 0) {
			particleSystem.Stop ();
		}
	}
}

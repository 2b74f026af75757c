using UnityEngine;

public class QiPao : MonoBehaviour
{
	[SerializeField]
	private ParticleSystem particleSystem;

	void OnTriggerEnter (Collider other)
	{
		// Only the car with id 0 triggers the effect; a collider without a Car on its rigidbody does not.
		if (other.attachedRigidbody && other.attachedRigidbody.GetComponent<Car> () && other.attachedRigidbody.GetComponent<Car> ().id == 0) {
			particleSystem.Play ();
		}
	}

	void OnTriggerExit (Collider other)
	{
		if (other.attachedRigidbody && other.attachedRigidbody.GetComponent<Car> () && other.attachedRigidbody.GetComponent<Car> ().id == 0) {
			particleSystem.Stop ();
		}
	}
}

/*
 * Each call spawns a car from CarsManager at this point's position and rotation, gives its
 * PhotonView the passed view ID, and initializes the Car with the same ID.
 */
using UnityEngine;

public class RandomCarsCreatePoint : Photon.PunBehaviour
{
	public bool hasItem;
	private float lastInstantiateTime;
	private bool wasInitialized;

	public void InstantiateItem (int photonViewID)
	{
		wasInitialized = true;

		if (Random.Range (0, 100) < 100) {
			GameObject gameObject = GameObject.FindWithTag ("CarsManager").GetComponent<CarsManager> ().InstantiateCar (2, transform.position, transform.rotation);
			gameObject.GetPhotonView ().viewID = photonViewID;
			gameObject.GetComponent<Car> ().Initialized (photonViewID);
		}
	}
}

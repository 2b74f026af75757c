/*
 * Looks for a spawn point on open ground near the object tagged GameCamera. Active polls for that
 * object once per second and stops polling once it is found. FindInstantiatePoint runs as a
 * coroutine, testing one random candidate per frame until one passes, then stores it in
 * instantiatePoint. Reset cancels any pending InstantiateCar invoke and sets isFirst back to true.
 */
using System.Collections;
using UnityEngine;

public class CarCreater : MonoBehaviour {
	private Transform player;
	[SerializeField] private GameObject[] cars;
	private RaycastHit rayHit;
	[SerializeField] private LayerMask layer;
	[SerializeField] private Vector2 instantiateRangeX = new Vector2(100, 2900);
	[SerializeField] private Vector2 instantiateRangeZ = new Vector2(100, 2900);
	private Vector3 instantiatePoint;
	private bool isFirst = true;

	public void Active()
	{
		InvokeRepeating("FindPlayer", 1, 1);
	}

	public void Reset()
    {
		CancelInvoke("InstantiateCar");
		isFirst = true;
	}

	private void FindPlayer()
	{
		GameObject target = GameObject.FindWithTag("GameCamera");
		if(target != null)
		{
			player = target.transform;
			CancelInvoke("FindPlayer");
		}
	}

	private IEnumerator FindInstantiatePoint(Transform target, int range)
	{
		Vector3 randomPosition = Vector3.zero;
		bool finish = false;
		while(finish == false)
		{
			// Each try offsets the target's position by the point from
			// MyRandom.SpheresSideRandomPoint2D(range).
			randomPosition = MyRandom.SpheresSideRandomPoint2D(range) + target.position;
			if(!IsOutRange(randomPosition))
			{
				// The candidate is lifted to y = 100 and cast 110 units down, so only ground
				// between heights 100 and -10 is found. The radius-10 sphere cast checks that the
				// surface under a wider area has one of the five allowed tags, and the thin ray
				// then supplies the exact point.
				randomPosition.y = 100;
				if(Physics.SphereCast(randomPosition, 10, Vector3.down, out rayHit, 110, layer))
				{
					switch(rayHit.collider.tag)
					{
						case "Lawn":
						case "Desert":
						case "Mountain":
						case "Road":
						case "Sandbeach":
							if(Physics.Raycast(randomPosition, Vector3.down, out rayHit, 110, layer))
							{
								randomPosition = rayHit.point;
								finish = true;
							}
							break;
					}
				}
			}
			// Yielding spreads the attempts over frames. The loop keeps retrying until some
			// candidate passes.
			yield return null;
		}
		instantiatePoint = randomPosition;
	}

	/// <summary>
	/// The bounds are inclusive. With the default 100..2900 range, x = 50 or z = 2950 is rejected.
	/// </summary>
	private bool IsOutRange(Vector3 position)
	{
		if(position.x < instantiateRangeX.x || position.x > instantiateRangeX.y)
			return true;
		if(position.z < instantiateRangeZ.x || position.z > instantiateRangeZ.y)
			return true;
		else
			return false;
	}
}

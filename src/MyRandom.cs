/*
 * Static helpers returning random points on the horizontal plane, with y always 0. They pick a
 * point in the band between two centred squares, in the ring between two circles, or on a circle's
 * edge.
 */
using UnityEngine;

public class MyRandom : MonoBehaviour {
	public static Vector3 BetweenTwoCubesRandomPoint2D(float minHalfOfCubeSide, float maxHalfOfCubeSide) {
		Vector3 randomPoint = Vector3.zero;

		randomPoint.y = 0.0f;

		// A coin flip picks which axis is pushed into the band from min to max on one side; the
		// other axis ranges over -max to max. Worked: min 10, max 20, sortRandom 0, side 1 give x
		// in -20..-10 and z in -20..20.
		int sortRandom = Random.Range(0,2);

		int side = 0;
		if(sortRandom==0) {
			side = Random.Range(0,2);
			// float Random.Range has an inclusive max, so values reach maxHalfOfCubeSide and no
			// further.
			randomPoint.x += (side==0?Random.Range(minHalfOfCubeSide,maxHalfOfCubeSide):Random.Range(-minHalfOfCubeSide,-maxHalfOfCubeSide));
			randomPoint.z += Random.Range(-maxHalfOfCubeSide,maxHalfOfCubeSide);
		}
		else {
			randomPoint.x += Random.Range(-maxHalfOfCubeSide,maxHalfOfCubeSide);
			side = Random.Range(0,2);
			randomPoint.z += (side==0?Random.Range(minHalfOfCubeSide,maxHalfOfCubeSide):Random.Range(-minHalfOfCubeSide,-maxHalfOfCubeSide));
		}

		return randomPoint;
	}

	public static Vector3 BetweenTwoSpheresRandomPoint2D(float minSphereRadius, float maxSphereRadius) {
		Vector3 randomDirection = new Vector3 (Random.Range (-1.0f, 1.1f), 0.0f, Random.Range (-1.0f, 1.1f));

		// The direction is normalized and then scaled, so the length lies between the two radii; a
		// near-zero direction normalizes to zero and returns the origin.
		return randomDirection.normalized * Random.Range (minSphereRadius, maxSphereRadius);
	}

	public static Vector3 SpheresSideRandomPoint2D(float radius) {
		Vector3 randomDirection = new Vector3 (Random.Range (-1.0f, 1.1f), 0.0f, Random.Range (-1.0f, 1.1f));

		return randomDirection.normalized * radius;
	}
}

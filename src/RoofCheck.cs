/*
 * Each frame casts a ray 50 units upward from half a unit above this object, against layer 26
 * only. It hides the renderers of what is hit and turns them back on once they are no longer
 * overhead. lastHitColliders holds the hidden colliders, and GameManager.playerIsIndoor is true
 * while anything is overhead.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoofCheck : MonoBehaviour
{
	private RaycastHit[] rayHits;

	//記得 碰到的東西.
	private List<Collider> lastHitColliders = new List<Collider> ();

	void Update ()
	{
		bool contain = false;

		rayHits = Physics.RaycastAll (transform.position + Vector3.up * 0.5f, Vector3.up, 50, 1 << 26);
		if (rayHits.Length > 0) {

			// The loop walks backwards so RemoveAt skips no entry. A collider no longer hit has
			// its renderers, including those on its children, turned back on.
			for (int i = lastHitColliders.Count - 1; i >= 0; i--) {
				contain = false;
				for (int j = 0; j < rayHits.Length; j++) {
					if (rayHits [j].collider == lastHitColliders [i]) {
						contain = true;
						break;
					}
				}

				if (!contain) {
					Renderer[] renderers = lastHitColliders [i].GetComponentsInChildren<Renderer> ();
					for (int j = 0; j < renderers.Length; j++) {
						renderers [j].enabled = true;
					}
					lastHitColliders.RemoveAt (i);
				}
			}

			// Newly hit colliders are added once each, so the list holds no duplicates.
			for (int i = 0; i < rayHits.Length; i++) {
				contain = false;
				for (int j = 0; j < lastHitColliders.Count; j++) {
					if (rayHits [i].collider == lastHitColliders [j]) {
						contain = true;
						break;
					}
				}

				if (!contain) {
					lastHitColliders.Add (rayHits [i].collider);
				}
			}

			for (int i = 0; i < lastHitColliders.Count; i++) {
				lastHitColliders [i].GetComponent<Renderer> ().enabled = false;
			}

			GameManager.playerIsIndoor = true;
		} else {
			for (int i = lastHitColliders.Count - 1; i >= 0; i--) {
				lastHitColliders [i].GetComponent<Renderer> ().enabled = true;
				lastHitColliders.RemoveAt (i);
			}

			GameManager.playerIsIndoor = false;
		}
	}
}

/*
 * Each frame sets the object's height to flyHeight plus a Perlin-noise offset, roughly between 0
 * and heightScale, that drifts at a rate set by xScale.
 */
using UnityEngine;

public class PerlinNoise : MonoBehaviour {
	public float flyHeight;
	public bool reverse;
	public float heightScale = 1f;
	public float xScale = 1f;

	void Update () {
		UpDown();
	}

	private void UpDown() {
		float y = heightScale * Mathf.PerlinNoise(Time.time * xScale, 0f);
		if (reverse) {
			// Mirrors the offset within its range: heightScale 2 and noise 0.3 give 0.6, or 1.4
			// when reversed.
			y = heightScale - y;
		}
		Vector3 pos = transform.position;
		pos.y = flyHeight + y;
		transform.position = pos;
	}
}

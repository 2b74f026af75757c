/*
 * Makes the attached light flicker by sampling Perlin noise each frame and blending its intensity
 * between the minimum and maximum.
 */
using UnityEngine;

public class FireLightControl : MonoBehaviour
{
	private Light fireLight;
	private float randomValue;

	[Range(0.0f, 8.0f)]
	public float minIntensity = 1.5f;

	[Range(0.0f, 8.0f)]
	public float maxIntensity = 2.5f;

	void Start()
	{
		fireLight = GetComponent<Light>();

		// A random noise row per light keeps several fires from flickering in step.
		randomValue = Random.Range(0.0f, 65000.0f);
	}

	void Update()
	{
		float perlin = Mathf.PerlinNoise(randomValue, Time.time);
		fireLight.intensity=Mathf.Lerp(minIntensity,maxIntensity,perlin);
	}
}

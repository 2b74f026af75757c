/*
 * Returns a pooled particle effect after a delay. Active without arguments schedules Recycle after
 * duration seconds. The Transform overload only reparents the effect at zero local offset and
 * schedules nothing. Recycle hands the object to the GamePool pool matching particleType, or
 * destroys it for ItemBeHitParticle.
 */
using UnityEngine;

public class ParticleControl : MonoBehaviour {
	[SerializeField]
	private ParticleType particleType;
	[SerializeField]
	private int duration = 2;
	
	public void Active() {
		DelayRecycle ();
	}

	public void Active(Transform parent) {
		transform.parent = parent;
		transform.localPosition = Vector3.zero;
	}

	public void DelayRecycle() {
		// The int duration is taken as seconds, so the delay is always a whole number of seconds.
		Invoke ("Recycle", duration);
	} 

	public void Recycle() {
		switch (particleType) {
			case ParticleType.Tree :
				GamePool.treeParticlePool.Recycle(gameObject);
				break;
			case ParticleType.BulletSmoke :
				GamePool.bulletSmokePool.Recycle(gameObject);
				break;
			case ParticleType.Spark :
				GamePool.sparkParticlePool.Recycle(gameObject);
				break;
			case ParticleType.Explosion :
				GamePool.explosionPool.Recycle(gameObject);
				break;
			case ParticleType.RocketSmoke :
				GamePool.rocketSmokePool.Recycle(gameObject);
				break;
			case ParticleType.SprayOfWater :
				GamePool.sprayOfWaterPool.Recycle(gameObject);
				break;
			case ParticleType.ItemBeHitParticle:
				Destroy(gameObject);
				break;
		}
	}
}

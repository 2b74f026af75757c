/*
 * Publishes the object pools assigned in the inspector through static fields, so any script can
 * spawn or recycle from them, e.g. GamePool.hpUIPool.Spawn(), without holding a reference.
 */
using UnityEngine;

public class GamePool : MonoBehaviour {
	public GameObjectPool[] gameObjectPools;

	public static GameObjectPool bulletPool;
	public static GameObjectPool sparkParticlePool;
	public static GameObjectPool bulletSmokePool;
	public static GameObjectPool explosionPool;
	public static GameObjectPool hpUIPool;
	public static GameObjectPool flagUIPool;
	public static GameObjectPool treeParticlePool;
	public static GameObjectPool rocketPool;
	public static GameObjectPool rocketSmokePool;
	public static GameObjectPool sprayOfWaterPool;
	public static GameObjectPool hpChangeValueText;

	void Awake(){
		// Pools are mapped by position, so gameObjectPools needs at least 11 entries in exactly
		// this order, and every static stays null until this Awake has run.
		bulletPool = gameObjectPools[0];
		sparkParticlePool = gameObjectPools[1];
		bulletSmokePool = gameObjectPools[2];
		explosionPool = gameObjectPools[3];
		hpUIPool = gameObjectPools[4];
		flagUIPool = gameObjectPools[5];
		treeParticlePool = gameObjectPools[6];
		rocketPool = gameObjectPools[7];
		rocketSmokePool = gameObjectPools[8];
		sprayOfWaterPool = gameObjectPools[9];
		hpChangeValueText = gameObjectPools[10];
		Debug.Log("PoolInitialize");
    }

}

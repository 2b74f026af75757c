/*
 * Serializable record of a prefab, the parent to attach its instance to, and the local position,
 * Euler angles and scale to apply; Map instantiates from an array of these.
 */
using UnityEngine;

[System.Serializable]
public struct PrefabInstantiaInfo {
	public Vector3 localPosition;
	public Vector3 localEulerAngle;
	public Vector3 localSize;
	public GameObject prefab;
	public GameObject parent;

	public PrefabInstantiaInfo(Vector3 _localPosition, Vector3 _localEulerAngle, Vector3 _localSize, GameObject _prefab, GameObject _parent) {
		localPosition = _localPosition;
		localEulerAngle = _localEulerAngle;
		localSize = _localSize;
		prefab = _prefab;
		parent = _parent;
	}
}

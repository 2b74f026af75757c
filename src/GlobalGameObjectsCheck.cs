/*
 * Offers CheckDistance, which takes a GameObjectCheck and has an empty body.
 */
using UnityEngine;
using Pathfinding;

public class GlobalGameObjectsCheck : MonoBehaviour {
	public void CheckDistance(GameObjectCheck gameObjectCheck){
	}
}

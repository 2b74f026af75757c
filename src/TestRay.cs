/*
 * Logs "Hit" in each frame where a radius-4 sphere swept forward from the object meets any
 * collider, at any distance.
 */
using UnityEngine;

public class TestRay : MonoBehaviour {
    private RaycastHit hit;
    
	private void Update ()
    {
        if (Physics.SphereCast(transform.position, 4, transform.forward, out hit))
        {
            Debug.Log("Hit");
        }
	}
}

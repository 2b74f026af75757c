/*
 * Turns its object one degree per frame about its own up axis, so speed depends on frame rate.
 */
using UnityEngine;

public class Test1 : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
        transform.Rotate(-Vector3.up);
    }
}

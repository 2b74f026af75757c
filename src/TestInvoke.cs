/*
 * Logs "Test" once per second, starting one second after Start, through InvokeRepeating by method
 * name.
 */
using UnityEngine;

public class TestInvoke : MonoBehaviour {

    private void Start ()
    {
        InvokeRepeating("Test", 1, 1);
	}

    private void Test()
    {
        Debug.Log("Test");
    }
}

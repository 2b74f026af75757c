/*
 * Component whose Start is empty; attaching it adds no behavior.
 */
using UnityEngine;

public class Test3 : MonoBehaviour {
	
	private void Start ()
    {
	    
	}
}

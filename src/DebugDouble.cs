using UnityEngine;

public class DebugDouble : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Logs the double's default string form, which uses exponent notation for this value.
        Debug.Log(6.2e25);
	}

    // Update is called once per frame
    void Update () {
		
	}
}

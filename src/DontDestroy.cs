/*
 * Keeps its GameObject alive across scene loads by calling DontDestroyOnLoad once this component's
 * Start runs.
 */
using UnityEngine;

public class DontDestroy : MonoBehaviour {
    
	private void Start()
    {
        DontDestroyOnLoad(gameObject);
    }
}

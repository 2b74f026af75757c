/*
 * Additively loads the scene named in the Inspector once on Start, keeping the current scene
 * loaded.
 */
using UnityEngine;

public class LoadNextScene : MonoBehaviour {
	[SerializeField]
	private string loadSceneName;

	private void Start() {
		Application.LoadLevelAdditive (loadSceneName);
	}
}

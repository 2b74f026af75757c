/*
 * Drives the minimap. It creates player and teammate marker objects parented under this component,
 * switches between one and two views by toggling the second camera and its texture root, and shows
 * the game camera's truncated ground coordinates every frame.
 */
using UnityEngine;

public class MiniMapSystem : MonoBehaviour {
	private Transform gameCamera;
	[SerializeField]
	private GameObject camera1;
	[SerializeField]
	private GameObject camera2;
	[SerializeField]
	private GameObject miniMapTextureRoot1;
	[SerializeField]
	private GameObject miniMapTextureRoot2;
	[SerializeField]
	private GameObject miniMap_Sign_Player_Prefab;
	[SerializeField]
	private GameObject miniMap_Sign_Teammate_Prefab;
	
	[SerializeField]
	private UILabel x_UILabel;
	[SerializeField]
	private UILabel y_UILabel;
	
	void Start () {
		// Found by tag once in Start; Update depends on it, so an object tagged "GameCamera" must
		// exist by then.
		gameCamera = GameObject.FindWithTag ("GameCamera").transform;
	}
	
	public GameObject GetPlayerSign() {
		GameObject gameObject = Instantiate (miniMap_Sign_Player_Prefab);

		gameObject.transform.parent = transform;
		
		return gameObject;
	}
	
	public GameObject GetTeammateSign() {
		GameObject gameObject = Instantiate (miniMap_Sign_Teammate_Prefab);

		gameObject.transform.parent = transform;
		
		return gameObject;
	}
	
	public void OpenMiniMap_1() {
		// Only the second view is toggled; camera1 and the first texture root are left as they
		// are.
		camera2.SetActive (false);
		
		miniMapTextureRoot2.SetActive (false);
	}
	
	public void OpenMiniMap_2() {
		camera2.SetActive (true);
		
		miniMapTextureRoot2.SetActive (true);
	}
	
	void Update () {
		// The int cast truncates toward zero: x 12.9 shows 12 and -3.7 shows -3. The z axis goes
		// to the y label.
		x_UILabel.text = ((int)gameCamera.position.x).ToString();
		y_UILabel.text = ((int)gameCamera.position.z).ToString();
	}
}

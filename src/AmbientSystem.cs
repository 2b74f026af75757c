/*
 * Keeps only one ambient-light object active at a time and sets the scene's ambient colour to
 * match. Every public method first hides all objects, then shows one index. Index 3, the one Night
 * uses, gets a blue tint (58, 100, 255 out of 255). Every other index gets a neutral grey of 139
 * on each channel.
 */
using UnityEngine;

public class AmbientSystem : MonoBehaviour {

	[SerializeField]
	GameObject[] ambientlLights;


	//随机显示一个
	public void RandomAmbientLight(){
		int index;


		CloseAll ();
		// The integer overload of Random.Range excludes the upper bound, so index runs from 0 to
		// Length-1.
		index = Random.Range (0, ambientlLights.Length);
		ambientlLights [index].SetActive (true);

		// Matches Night(), so a random pick of element 3 gets the same blue tint as choosing night
		// directly.
		if (index == 3) {
			RenderSettings.ambientLight = new Color (58f / 255, 100f / 255, 1);//修改环境光
		} else {
			RenderSettings.ambientLight = new Color (139f / 255, 139f / 255, 139f / 255);//修改环境光
		}

	}

	//关闭所有
	void CloseAll(){
		
		for (int i = 0; i < ambientlLights.Length; i++) {
			ambientlLights [i].SetActive (false);
		}

	}



	//显示早上
	public void Morning(){
		CloseAll ();
		ambientlLights [0].SetActive (true);
	   	RenderSettings.ambientLight = new Color(139f/255, 139f/255, 139f/255);//修改环境光
	}
	//显示午上
	public void Noon(){
		CloseAll ();
		ambientlLights [1].SetActive (true);
		RenderSettings.ambientLight = new Color(139f/255, 139f/255, 139f/255);//修改环境光
	}
	//显示傍晚
	public void Sunset(){
		CloseAll ();
		ambientlLights [2].SetActive (true);
		RenderSettings.ambientLight = new Color(139f/255, 139f/255, 139f/255);//修改环境光
	}
	//显示夜晚
	public void Night(){
		CloseAll ();
		ambientlLights [3].SetActive (true);
		RenderSettings.ambientLight = new Color(58f/255, 100f/255, 1);//修改环境光
	}

}

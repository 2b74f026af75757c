/*
 * Works out which floor a character stands on by counting the distinct objects on one physics
 * layer below it. For other players' characters, it also shows or hides their renderers to match
 * the local player's floor. The local character rechecks every 0.1 s and publishes its floor in
 * GameManager.playerFloorNum. Other characters reschedule their own check at a rate set by their
 * distance from the camera.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 检查朴人在哪楼层.
/// </summary>
public class HumanRoofTrigger : MonoBehaviour {
	public int nowFloorNum;
	GameCamera gameCamera;
	Human human;
	bool visible;
	RaycastHit[] rayHits;

	// Use this for initialization
	void Start () {
		human = GetComponent<Human>();
		gameCamera = GameObject.FindWithTag("GameCamera").GetComponent<GameCamera>();
		
		if(human.isMine)
		{
			// The random first delay of 0.01 to 3.01 s spreads out when the checks start.
			InvokeRepeating("CheckFloor", Random.Range(0.01f, 3.01f), 0.1f);
		}
		else
		{
			CheckFloor();
		}
	}
	
	#region 检索楼层
	void CheckFloor()
	{
		visible = GameCommonlyMethod.CheckVisible(transform);

		if(visible)
		{
			// The ray starts half a unit above the character's position, so ground right under it
			// is hit too.
			rayHits = Physics.RaycastAll(transform.position + Vector3.up * 0.5f, Vector3.down, 50, 1 << 26);
			List<GameObject> hitHouseObjs = new List<GameObject>();
			// The floor starts at 1 and rises by one for each distinct object hit, so two
			// different objects below give floor 3. While the character is not visible,
			// nowFloorNum keeps its last value.
			int floor = 1;
			if (rayHits.Length > 0)
			{
				for (int i = 0; i < rayHits.Length; i++)
				{
					// Each object hit is recorded once; later hits on a recorded object are not
					// counted again.
					if(hitHouseObjs.Count > 0)
					{
						bool recorded = false;
						for (int j = 0; j < hitHouseObjs.Count; j++)
						{							
							if(rayHits[i].collider.gameObject == hitHouseObjs[j])
							{
								recorded = true;
								break;
							}
						}
						if(!recorded)
						{
							hitHouseObjs.Add(rayHits[i].collider.gameObject);
							floor++;
						 }
					}
					 else
					 {
						hitHouseObjs.Add(rayHits[i].collider.gameObject);
						floor++;
					 }
				}
			}
			nowFloorNum = floor;
		}

		if(!human.isMine)
		{
			float distanceToCamera = ( gameCamera.transform.position - transform.position).magnitude;
			if(visible)
			{
				// Outdoors, every visible character is drawn; indoors, only those on the player's
				// floor are.
				if(!GameManager.playerIsIndoor)
				{
					human.OpenAllRenderer();
				}
				else if(GameManager.playerFloorNum == nowFloorNum)
				{
					human.OpenAllRenderer();
				}
				else
				{
					human.CloseAllRenderer();
				}
			}
			else
			{
				 human.CloseAllRenderer();
			}		

			// Farther characters are checked less often: 250 units away gives ceil(2.5) + 0.1 =
			// 3.1 s.
			Invoke("CheckFloor", Mathf.CeilToInt(distanceToCamera / 100f) + 0.1f);
		}
		else
		{
			GameManager.playerFloorNum = nowFloorNum;
		}
	}
	#endregion
}

/*
 * Keeps clouds around the camera at height 40. Every half second it may add one cloud at a random
 * offset from the camera, until maxCount is reached. Every second it destroys clouds that are more
 * than 200 units away. PresetCloud scatters up to three clouds near the camera on demand. Both
 * spawners skip a spot within 70 units of an existing cloud and give each cloud a random yaw and a
 * speed of 2.
 */
using System.Collections.Generic;
using UnityEngine;

public class CloudSystem : MonoBehaviour
{
	//云朵预制体
	[SerializeField] GameObject[] cloudPrefabs;
	//追踪相机
	[SerializeField] Transform gameCamera;
	//最大云朵数量
	[SerializeField] int maxCount;
	//云朵集合
	List<Transform> clouds = new List<Transform>();

    void Awake()
    {
		InvokeRepeating("InstantiateCloud", 0.5f, 0.5f);
		InvokeRepeating("CheckDistance",1,1);
	}

	public void PresetCloud()
    {
		// Integer Random.Range excludes its maximum, so the count is 1 to 3; each rejected spot
		// means one cloud fewer.
		int count = Random.Range(1, 4);
		for (int i = 0; i < count; i++)
		{
			PresetInstantiateCloud();
		}
	}

	public void PresetInstantiateCloud()
    {
		// Integer ranges give whole-number offsets from -90 to 90 on x and z.
		Vector3 pos = new Vector3(Random.Range(-90, 91), 40, Random.Range(-90, 91))+gameCamera.position;
		pos.y = 40;
		//验证是否太近
		for (int i = 0; i < clouds.Count; i++)
		{
			// 4900 is 70 squared, so spots closer than 70 units to any cloud are dropped.
			if ((clouds[i].position - pos).sqrMagnitude < 4900)
			{
				return;
			}
		}

		//偏移云朵生成位置
		pos.x -= 30f;
		// The shift comes after the spacing check, so the spacing is tested at the unshifted spot.
		pos.z -= 30f;

		GameObject cloud = Instantiate( cloudPrefabs[Random.Range(0, cloudPrefabs.Length)],
																	pos,
																	Quaternion.Euler(new Vector3(0, Random.Range(0, 360), 0))
																	 );
		//开始移动
		float speed = 2f;
		cloud.GetComponent<Cloud>().Active(speed);


		clouds.Add(cloud.transform);
	}


	//初始化云朵
	public void InstantiateCloud()
	{
		

		// Each tick adds at most one cloud.
		if (clouds.Count < maxCount)
		{

			Vector3 pos = MyRandom.BetweenTwoSpheresRandomPoint2D(90, 300)+gameCamera.position;
			pos.y = 40;

			//验证是否太近
			for (int i = 0; i < clouds.Count; i++)
			{

				if ((clouds[i].position - pos).sqrMagnitude < 4900)
				{
					return;
				}
			}

			//偏移云朵生成位置
			pos.x -= 30f;
			pos.z -= 30f;

			GameObject cloud = Instantiate( cloudPrefabs[Random.Range(0, cloudPrefabs.Length)],
																		pos,
																		Quaternion.Euler(new Vector3(0, Random.Range(0, 360), 0))
																		 );
			//开始移动
			float speed = 2f;
			cloud.GetComponent<Cloud>().Active(speed);


			clouds.Add(cloud.transform);
		}



	}

	/// <summary>
	/// 销毁过远的云朵
	/// </summary>
	void CheckDistance()
	{
		for (int i = clouds.Count - 1; i >= 0; i--)
        {
			// 40000 is 200 squared; iterating backwards keeps the indices valid while entries are
			// removed.
			if((clouds[i].position - gameCamera.position).sqrMagnitude > 40000)
            {
				Destroy(clouds[i].gameObject);
				clouds.RemoveAt(i);
			}
		}
	}
}

/*
 * Spawns the player's car through the CarsManager found by tag, one unit above a stored point,
 * destroying any current car first. FindInstantiatePoint searches within range of a center, one
 * ray per frame, until it hits ground tagged Lawn, Desert or Road, then passes that point to a
 * callback. CreatePlayer stores a point and spawns there, and PlayerCarChange respawns at the last
 * stored point.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Photon.Pun;

public class PlayerCreater : MonoBehaviour
{
    [SerializeField]
    private GameObject[] car_Prefabs;

    [SerializeField]
    public Car nowCar;

    /// <summary>
    /// PlayerCarChange spawns here too, so before any CreatePlayer call the car appears at (0,1,0).
    /// </summary>
    public Vector3 instantiatePoint;

    [SerializeField]
    private MapsManager mapsManager;

    [SerializeField]
    private GameCamera gameCamera;

    private RaycastHit rayHit;
    [SerializeField]
    private LayerMask layer;

    [SerializeField]
    private Vector2 instantiateRangeX = new Vector2(100, 2900);
    [SerializeField]
    private Vector2 instantiateRangeZ = new Vector2(100, 2900);

    [SerializeField]
    private Vector2 mapSizeX = new Vector2(0, 4000);
    [SerializeField]
    private Vector2 mapSizeZ = new Vector2(0, 4000);

    public void ActivePlayerControl()
    {
        nowCar.ActivePlayerControl();
    }

    public void PlayerCarChange()
    {
        if(nowCar)
        {
            nowCar.ForceDestroyObj();
        }
        InstantiateCar();
    }

    public void CreatePlayer(Vector3 _position)
    {
        instantiatePoint = _position;
        if (nowCar)
        {
            nowCar.ForceDestroyObj();
        }
        InstantiateCar();
    }

    private void InstantiateCar()
    {
        Vector3 pos = instantiatePoint;
        pos.y += 1;
        // The car number is read from PlayerInformation.UsingCarNum in saved prefs on every spawn.
        GameObject car = GameObject.FindWithTag("CarsManager").GetComponent<CarsManager>().InstantiateCar(PlayerInformation.UsingCarNum, pos, Quaternion.identity);
        nowCar = car.GetComponent<Car>();
    }

    public void FindInstantiatePoint(Vector3 centerPosition, float range, System.Action<Vector3> callBack)
    {
        StartCoroutine(FindInstantiatePoint2(centerPosition, range, callBack));
    }

    /// <summary>
    /// Loops with no attempt limit until it hits a listed tag. The second raycast repeats the first
    /// from the same point, so the result is that hit point.
    /// </summary>
    private System.Collections.IEnumerator FindInstantiatePoint2(Vector3 centerPosition, float range, System.Action<Vector3> callBack)
    {
        Vector3 randomPosition = centerPosition;
        bool finish = false;
        while (!finish)
        {
            // Offsets are floats in [-range, range], so range 50 around x = 1000 gives 950 to
            // 1050.
            randomPosition.x = centerPosition.x + Random.Range(-range, range);
            randomPosition.y = 100;
            randomPosition.z = centerPosition.z + Random.Range(-range, range);
            if (Physics.Raycast(randomPosition, Vector3.down, out rayHit, 110, layer))
            {
                switch (rayHit.collider.tag)
                {
                    case "Lawn":
                    case "Desert":
                    case "Road":
                        if (Physics.Raycast(randomPosition, Vector3.down, out rayHit, 110, layer))
                        {
                            randomPosition = rayHit.point;

                            finish = true;
                        }
                        break;
                    default: break;
                }
            }
            yield return null;
        }

        callBack(randomPosition);
    }
}

/*
 * Scatters terrain decoration such as stones, buildings, trees, cacti and beach props around a
 * position or around the player, and removes pieces that end up more than 200 units away. Each
 * spawn picks a random spot and rejects it if any tracked piece is closer than 20 units. It then
 * casts a ray down from height 100 against the given layer and picks a prefab set by the tag of
 * the collider it hits. Every spawned piece goes into the shared transforms list, which the
 * placement loops use for spacing and count limits and the distance checks use for cleanup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Photon.Pun;

public class PlantAndStoneCreater : MonoBehaviour
{
    [SerializeField]
    private GameObject[] tree_Prefabs;
    [SerializeField]
    private GameObject[] cactus_Prefabs;
    [SerializeField]
    private GameObject[] stone_Prefabs;
    [SerializeField]
    private GameObject[] lawnBuilding_Prefabs;
    [SerializeField]
    private GameObject[] desertBuilding_Prefabs;
    [SerializeField]
    private GameObject[] sandbeach_Prefab;

    [SerializeField]
    private GameCamera gameCamera;

    /// <summary>
    /// Both placement loops share this field, and each raycast overwrites it, so it only holds the
    /// result of the latest cast.
    /// </summary>
    private RaycastHit hit;
    [SerializeField]
    private LayerMask layer;

    /// <summary>
    /// Holds each placed piece that still exists, because the distance checks remove destroyed
    /// pieces from it. It therefore doubles as the live count checked against the limits of 10 and
    /// 100.
    /// </summary>
    private List<Transform> transforms = new List<Transform>();

    void Start()
    {
    }

    /// <summary>
    /// Cleanup is measured from the game camera rather than from position, and callBack runs
    /// synchronously once the cleanup is done.
    /// </summary>
    public void PresetPlant(Vector3 position, System.Action callBack)
    {
        CheckDistance_GameCamera();
        callBack();
    }

    /// <summary>
    /// Coroutine that places pieces around position until 10 are tracked, making one attempt per
    /// frame. callBack runs before the first placement, so the caller is notified before anything
    /// exists. The loop gives up after 100 attempts that leave succeeded false.
    /// </summary>
    System.Collections.IEnumerator PresetPlant2(Vector3 position, System.Action callBack)
    {
        int maxFailureLoopCount = 100;
        int nowFailureLoopCount = 0;

        callBack();
        while (transforms.Count < 10)
        {
            bool canInstantiate = true;
            bool succeeded = false;

            Vector3 v3 = position;
            // Integer Range excludes its max, so each offset runs from -75 to 75 inclusive.
            v3.x += UnityEngine.Random.Range(-75, 76);
            v3.z += UnityEngine.Random.Range(-75, 76);
            for (int a = 0; a < transforms.Count; a++)
            {
                // 400 is 20 squared, so any spot closer than 20 units to a tracked piece is
                // rejected. For example, a piece at (0,0,0) and a candidate at (12,0,15) give
                // 144+225 = 369, which is rejected.
                if ((transforms[a].position - v3).sqrMagnitude < 400)
                {
                    canInstantiate = false;
                    break;
                }
            }

            if (canInstantiate)
            {
                // The ray starts at height 100 and is 110 long, so it finds ground down to y =
                // -10. A spot with no hit on the layer places nothing.
                v3.y = 100;
                if (Physics.Raycast(v3, Vector3.down, out hit, 110, layer))
                {
                    GameObject go;
                    int randomNum = 0;
                    switch (hit.collider.tag)
                    {
                        case "Lawn":
                            // The roll runs from 1 to 100. 1-10 gives a stone (10%), 11-50 a lawn
                            // building (40%) and 51-100 a tree (50%). Buildings keep their prefab
                            // scale.
                            randomNum = UnityEngine.Random.Range(1, 101);
                            if (randomNum <= 10)
                            {
                                go = Instantiate(stone_Prefabs[UnityEngine.Random.Range(0, stone_Prefabs.Length)], hit.point, Quaternion.identity);
                                RandomScale(1f, 1.4f, go);
                            }
                            else if (randomNum > 10 && randomNum <= 50)
                            {
                                go = Instantiate(lawnBuilding_Prefabs[UnityEngine.Random.Range(0, lawnBuilding_Prefabs.Length)], hit.point, Quaternion.identity);
                            }
                            else
                            {
                                go = Instantiate(tree_Prefabs[UnityEngine.Random.Range(0, tree_Prefabs.Length)], hit.point, Quaternion.identity);
                                RandomScale(1f, 1.5f, go);
                            }
                            RandomAngle(go);
                            transforms.Add(go.transform);
                            succeeded = true;
                            break;
                        case "Desert":
                            // Same 10/40/50 split as Lawn, using desert buildings and cacti.
                            randomNum = UnityEngine.Random.Range(1, 101);
                            if (randomNum <= 10)
                            {
                                go = Instantiate(stone_Prefabs[UnityEngine.Random.Range(0, stone_Prefabs.Length)], hit.point, Quaternion.identity);
                                RandomScale(1f, 1.4f, go);
                            }
                            else if (randomNum > 10 && randomNum <= 50)
                            {
                                go = Instantiate(desertBuilding_Prefabs[UnityEngine.Random.Range(0, desertBuilding_Prefabs.Length)], hit.point, Quaternion.identity);
                            }
                            else
                            {
                                go = Instantiate(cactus_Prefabs[UnityEngine.Random.Range(0, cactus_Prefabs.Length)], hit.point, Quaternion.identity);
                                RandomScale(1f, 1.5f, go);
                            }
                            RandomAngle(go);
                            transforms.Add(go.transform);
                            succeeded = true;
                            break;
                        // Mountain ground always gets a tree.
                        case "Mountain":
                            go = Instantiate(tree_Prefabs[UnityEngine.Random.Range(0, tree_Prefabs.Length)], hit.point, Quaternion.identity);
                            RandomAngle(go);
                            RandomScale(1f, 1.5f, go);
                            transforms.Add(go.transform);
                            break;
                        case "Sandbeach":
                            go = Instantiate(sandbeach_Prefab[UnityEngine.Random.Range(0, sandbeach_Prefab.Length)], hit.point, Quaternion.identity);
                            RandomScale(1f, 1.4f, go);
                            RandomAngle(go);
                            transforms.Add(go.transform);
                            succeeded = true;
                            break;
                        // Any other tag places nothing, and the attempt counts as failed.
                        default:
                            break;
                    }
                }
            }
            if (!succeeded)
            {
                nowFailureLoopCount++;
                // A success never resets this counter, so the limit applies to total failed
                // attempts, not consecutive ones.
                if(nowFailureLoopCount == maxFailureLoopCount)
                {
                    break;
                }
            }
            yield return null;
        }
    }

    /// <summary>
    /// Sets one of four yaw angles (0, 90, 180 or 270 degrees), each equally likely because
    /// Range(1, 5) yields 1 to 4. Pitch and roll are set to 0.
    /// </summary>
    private void RandomAngle(GameObject go)
    {
        switch(UnityEngine.Random.Range(1, 5))
        {
            case 1:
                go.transform.eulerAngles = new Vector3(0, 0, 0);
            break;
            case 2:
                go.transform.eulerAngles = new Vector3(0, 90, 0);
            break;
            case 3:
                go.transform.eulerAngles = new Vector3(0, 180, 0);
                break;
            case 4:
                go.transform.eulerAngles = new Vector3(0, 270, 0);
                break;
        }
    }

    /// <summary>
    /// One random factor is applied to all three axes, so proportions are kept. Float Range
    /// includes both ends, e.g. any value from 1 to 1.5.
    /// </summary>
    private void RandomScale(float min, float max, GameObject go)
    {
        float nowScale = UnityEngine.Random.Range(min, max);
        go.transform.localScale = new Vector3(nowScale, nowScale, nowScale);
    }

    /// <summary>
    /// Endless coroutine that spawns at the point MyRandom.BetweenTwoSpheresRandomPoint2D(75, 100)
    /// gives, offset by the player's position. It only runs while a player exists and fewer than
    /// 100 pieces are tracked. Unlike PresetPlant2 it has no failure limit and checks spacing
    /// against every tracked piece.
    /// </summary>
    private IEnumerator Create()
    {
        while (true)
        {
            if (gameCamera.player != null && transforms.Count < 100)
            {
                Vector3 v3 = MyRandom.BetweenTwoSpheresRandomPoint2D(75, 100) + gameCamera.player.position;
                bool canInstantiate = true;
                for (int a = 0; a < transforms.Count; a++)
                {
                    if ((transforms[a].position - v3).sqrMagnitude < 400)
                    {
                        canInstantiate = false;
                    }
                }
                if (canInstantiate)
                {
                    v3.y = 100;
                    if (Physics.Raycast(v3, Vector3.down, out hit, 110, layer))
                    {
                        GameObject go;
                        int randomNum = 0;
                        switch (hit.collider.tag)
                        {
                            case "Lawn":
                                randomNum = UnityEngine.Random.Range(1, 101);
                                if (randomNum <= 10)
                                {
                                    go = Instantiate(stone_Prefabs[UnityEngine.Random.Range(0, stone_Prefabs.Length)], hit.point, Quaternion.identity);
                                    RandomScale(1f, 1.4f, go);
                                }
                                else if (randomNum > 10 && randomNum <= 50)
                                {
                                    go = Instantiate(lawnBuilding_Prefabs[UnityEngine.Random.Range(0, lawnBuilding_Prefabs.Length)], hit.point, Quaternion.identity);
                                }
                                else
                                {
                                    go = Instantiate(tree_Prefabs[UnityEngine.Random.Range(0, tree_Prefabs.Length)], hit.point, Quaternion.identity);
                                    RandomScale(1f, 1.5f, go);
                                }
                                RandomAngle(go);
                                transforms.Add(go.transform);
                                break;
                            case "Desert":
                                randomNum = UnityEngine.Random.Range(1, 101);
                                if (randomNum <= 10)
                                {
                                    go = Instantiate(stone_Prefabs[UnityEngine.Random.Range(0, stone_Prefabs.Length)], hit.point, Quaternion.identity);
                                    RandomScale(1f, 1.4f, go);
                                }
                                else if (randomNum > 10 && randomNum <= 50)
                                {
                                    go = Instantiate(desertBuilding_Prefabs[UnityEngine.Random.Range(0, desertBuilding_Prefabs.Length)], hit.point, Quaternion.identity);
                                }
                                else
                                {
                                    go = Instantiate(cactus_Prefabs[UnityEngine.Random.Range(0, cactus_Prefabs.Length)], hit.point, Quaternion.identity);
                                    RandomScale(1f, 1.5f, go);
                                }
                                RandomAngle(go);
                                transforms.Add(go.transform);
                                break;
                            case "Mountain":
                                go = Instantiate(tree_Prefabs[UnityEngine.Random.Range(0, tree_Prefabs.Length)], hit.point, Quaternion.identity);
                                RandomAngle(go);
                                RandomScale(1f, 1.5f, go);
                                transforms.Add(go.transform);
                                break;
                            case "Sandbeach":
                                go = Instantiate(sandbeach_Prefab[UnityEngine.Random.Range(0, sandbeach_Prefab.Length)], hit.point, Quaternion.identity);
                                RandomScale(1f, 1.4f, go);
                                RandomAngle(go);
                                transforms.Add(go.transform);
                                break;
                            default:
                                break;
                        }
                    }

                }
            }

            // Two yields give one attempt every two frames.
            yield return null;
            yield return null;
        }
    }

    /// <summary>
    /// Destroys pieces farther than 200 units from the player. It walks the list backwards so that
    /// RemoveAt never shifts an index that has not yet been visited.
    /// </summary>
    private void CheckDistance()
    {
        if (gameCamera.player != null)
        {
            for (int a = transforms.Count - 1; a >= 0; a--)
            {
                if ((transforms[a].position - gameCamera.player.position).sqrMagnitude > 40000) //200*200
                {
                    Destroy(transforms[a].gameObject);
                    transforms.RemoveAt(a);
                }
            }
        }
    }

    /// <summary>
    /// Same backward cleanup, measured from the camera's own transform. It does not read
    /// gameCamera.player, so it also runs when no player exists.
    /// </summary>
    private void CheckDistance_GameCamera()
    {

        for (int a = transforms.Count - 1; a >= 0; a--)
        {
            if ((transforms[a].position - gameCamera.transform.position).sqrMagnitude > 40000) //200*200
            {
                Destroy(transforms[a].gameObject);
                transforms.RemoveAt(a);
            }
        }
    }

}

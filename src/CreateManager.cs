/*
 * Spawns a match's items and cars from the scene's create points, and keeps a list of ground items
 * that can be found by integer id. Initialized must run first: it finds the tagged game camera and
 * seeds Unity's Random from the room name, so clients in the same room start from the same seed.
 * Items get ids from one counter, whether they come from create points, later drops or airdrops;
 * cars get view ids from 1000 upward. Ground items are later found or removed by id.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CreateManager : MonoBehaviour
{
    [SerializeField] private RandomItemsCreatePoint[] randomItemsCreatePoints;
    [SerializeField] private RandomCarsCreatePoint[] randomCarsCreatePoints;

    private int itemsID = 0;
    private GameCamera gameCamera;
    private int carsViewID = 1000;
    private List<GameItem> gameItemList = new List<GameItem>();


    [SerializeField] GameObject test;


    public void Initialized()
    {
        gameCamera = GameObject.FindWithTag("GameCamera").GetComponent<GameCamera>();
        StartCoroutine(WaitForRandomSeedInitialized());
    }
    
    IEnumerator WaitForRandomSeedInitialized()
    {
        GameManager.wasInitializedRandomSeed = true;
        // Example: the room name "Room/12345/x" gives the seed 12345; a name without a numeric
        // second field throws here.
        GameManager.gameRandomSeed = int.Parse(PhotonNetwork.room.Name.Split('/')[1]);
        Random.InitState(GameManager.gameRandomSeed);

        // StartCoroutine runs each loop up to its first yield straight away, so all items spawn
        // before any car and the seeded random sequence is consumed in a fixed order.
        StartCoroutine(InstantiateAllItems());
        StartCoroutine(InstantiateAllCars());

        yield return null;
    }

    IEnumerator InstantiateAllItems()
    {
        for (int i = 0; i < randomItemsCreatePoints.Length; i++)
        {
            gameItemList.Add(randomItemsCreatePoints[i].InstantiateItem(gameCamera));
            // Ids follow the order of the create points, starting at 0.
            gameItemList[gameItemList.Count - 1].id = itemsID++;
        }

        yield return null;
    }


    IEnumerator InstantiateAllCars()
    {
        for (int i = 0; i < randomCarsCreatePoints.Length; i++)
        {
            // Each car gets the next view id; three points get 1000, 1001 and 1002.
            randomCarsCreatePoints[i].InstantiateItem(carsViewID++);
        }

        yield return null;
    }

    /// <summary>
    /// 正常方法
    /// </summary>
    /// <param name="gameItemName"></param>
    /// <param name="position"></param>
    /// <returns></returns>
    public GameItem InstantiateItem(GameItemName gameItemName, Vector3 position)
    {
        // Takes an item from the tagged depot and gives it the next id from the shared counter.
        gameItemList.Add(GameObject.FindWithTag("WeaponsAndItemsDepot").GetComponent<WeaponsAndItemsDepot>().GetVirtualItems(gameItemName, position, Quaternion.identity).GetComponent<GameItem>());
        gameItemList[gameItemList.Count - 1].id = itemsID++;

        return gameItemList[gameItemList.Count - 1];
    }

    public GameItem InstantiateItem(int gameItemId, GameItemName gameItemName, Vector3 position)
    {
        // Moves the counter to the supplied id, so the new item gets exactly that id and later ids
        // continue from it; for example, id 40 makes the next plain call issue 41.
        itemsID = gameItemId;
        gameItemList.Add(GameObject.FindWithTag("WeaponsAndItemsDepot").GetComponent<WeaponsAndItemsDepot>().GetVirtualItems(gameItemName, position, Quaternion.identity).GetComponent<GameItem>());
        gameItemList[gameItemList.Count - 1].id = itemsID++;



        return gameItemList[gameItemList.Count - 1];
    }

    /// <summary>
    /// 空投的物品: 初始化并登记
    /// </summary>
    public void AddGameItem(GameItem gameItem)
    {
        // Airdropped items have no create point, so a typed null is passed to select the overload.
        gameItem.Initialized((RandomItemsCreatePoint)null, gameCamera);
        gameItemList.Add(gameItem);
        gameItem.id = itemsID++;
    }

    /// <summary>
    /// 查找地上物品
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public GameItem FindGameItem(int id)
    {
        // Linear search that returns the first match, or null.
        for (int i = 0; i < gameItemList.Count; i++)
        {
            if (gameItemList[i].id == id)
            {
                return gameItemList[i];
            }
        }

        return null;
    }

    /// <summary>
    /// 移除掉落在地上的物品
    /// </summary>
    /// <param name="id"></param>
    public void RemoveGameItem(int id)
    {
        for (int i = 0; i < gameItemList.Count; i++)
        {
            if (gameItemList[i].id == id)
            {
                // The i-- rechecks the slot that the next entry shifted into, so every entry with
                // the id is removed.
                gameItemList.RemoveAt(i--);
            }
        }
    }
}

/*
 * Keeps deactivated copies of one prefab in a fixed-size array used as a stack, where index is the
 * number of pooled objects. Awake prefills the pool. Spawn pops and activates an object, or
 * instantiates a fresh one when the pool is empty. Recycle pushes an object back and deactivates
 * it, or destroys it once the array is full.
 */
using UnityEngine;

public class GameObjectPool : MonoBehaviour {
    public GameObject objPrefab;
    public int initializationCount;
    public int maxInitializationCount;
    [SerializeField]
    private GameObject[] gameObjects;
    [SerializeField]
    private int index;

    private GameObject tempObj;

    private void Awake() {
        // maxInitializationCount caps how many idle objects the pool can hold; initializationCount
        // is how many are created up front.
        gameObjects = new GameObject[maxInitializationCount];
        while (index < initializationCount) {
            tempObj = Instantiate(objPrefab);
            gameObjects[index++] = tempObj;
            tempObj.SetActive(false);
        }
    }

    public GameObject Spawn() {
        if (index == 0) {
            tempObj = Instantiate(objPrefab);
            return tempObj;
        } else {
            tempObj = gameObjects[--index];
            tempObj.SetActive(true);
            // Clearing the slot drops the pool's reference to the object now handed out.
            gameObjects[index] = null;
            return tempObj;
        }
    }

    public GameObject Spawn(Vector3 position, Quaternion rotation) {
        if (index == 0) {
            tempObj = Instantiate(objPrefab);
            // A new instance is deactivated while it is placed and activated afterwards, so, as in
            // the pooled branch, it becomes active only at the requested pose.
            tempObj.SetActive(false);
            tempObj.transform.position = position;
            tempObj.transform.rotation = rotation;
            tempObj.SetActive(true);
            return tempObj;
        } else {
            tempObj = gameObjects[--index];
            tempObj.transform.position = position;
            tempObj.transform.rotation = rotation;
            tempObj.SetActive(true);
            gameObjects[index] = null;
            return tempObj;
        }
    }

    public GameObject Spawn(Vector3 position, Vector3 eulerAngles) {
        if (index == 0) {
            tempObj = Instantiate(objPrefab);
            tempObj.SetActive(false);
            tempObj.transform.position = position;
            tempObj.transform.eulerAngles = eulerAngles;
            tempObj.SetActive(true);
            return tempObj;
        } else {
            tempObj = gameObjects[--index];
            tempObj.transform.position = position;
            tempObj.transform.eulerAngles = eulerAngles;
            tempObj.SetActive(true);
            gameObjects[index] = null;
            return tempObj;
        }
    }

    public void Recycle(GameObject obj) {
        if (index < gameObjects.Length) {
            gameObjects[index++] = obj;
            obj.SetActive(false);
        } else {
            Destroy(obj);
        }
    }
}

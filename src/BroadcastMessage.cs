/*
 * Lets a message label destroy its own game object, after which BroadcastSystem's ClearNull drops
 * it from the list.
 */
using UnityEngine;

public class BroadcastMessage : MonoBehaviour {

    public void DestroyMessage()
    {
        Destroy(gameObject);
    }
}

/*
 * Logs the current Photon room's visible and open flags every second while connected and inside a
 * room.
 */
using UnityEngine;

public class BebugRoom : MonoBehaviour {
    // Use this for initialization
    void Start () {
        InvokeRepeating("RoomStatus", 1, 1);
    }

    private void RoomStatus()
    {
        if (PhotonNetwork.connected && PhotonNetwork.room != null)
        {
            Debug.Log("房间可视：" + PhotonNetwork.room.IsVisible + "  房间打开：" + PhotonNetwork.room.IsOpen);
        }
    }
}

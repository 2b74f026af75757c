/*
 * Makes the current Photon room closed and invisible when this starts, and again five seconds
 * later.
 */
using Photon;
using UnityEngine;

public class CloseRoom : PunBehaviour
{
    void Start()
    {
		closeRoom();
		// Invoke finds the method by its name string, so renaming closeRoom silently stops the
		// repeat.
		Invoke("closeRoom", 5);
	}

    void Update()
    {
        
    }

    public void closeRoom()
    {
        PhotonNetwork.room.IsOpen = false;
        PhotonNetwork.room.IsVisible = false;
		Debug.Log("closeRoom");
    }
}

// Stand-in for Photon PUN's PhotonNetwork (the library is not available here): only the members the game calls.
using UnityEngine;
using UnityEngine.SceneManagement;

public static class PhotonNetwork
{
    // Connection and room state; the in-process server (later work) drives it.
    internal static bool isConnected;
    internal static string gameVersion;
    internal static Room currentRoom;
    internal static PhotonPlayer localPlayer = new PhotonPlayer(-1, string.Empty, true);
    internal static int lastViewNumber;

    public static PhotonLogLevel logLevel { get; set; }

    public static bool autoJoinLobby { get; set; } = true;

    public static bool automaticallySyncScene { get; set; }

    public static bool autoCleanUpPlayerObjects { get; set; } = true;

    public static bool connected
    {
        get { return isConnected; }
    }

    public static Room room
    {
        get { return currentRoom; }
    }

    public static PhotonPlayer player
    {
        get { return localPlayer; }
    }

    public static string playerName
    {
        get { return localPlayer.NickName; }
        set { localPlayer.NickName = value; }
    }

    public static bool isMasterClient
    {
        get { return currentRoom != null && currentRoom.masterClientId == localPlayer.ID; }
    }

    public static double time
    {
        get { return Time.realtimeSinceStartup; }
    }

    public static bool ConnectUsingSettings(string gameVersion)
    {
        PhotonNetwork.gameVersion = gameVersion;
        isConnected = true;
        return true;
    }

    public static void Disconnect()
    {
        currentRoom = null;
        isConnected = false;
    }

    // Matchmaking belongs to the server (later work): no room can be found yet.
    public static bool JoinRandomRoom()
    {
        return false;
    }

    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        if (!isConnected || currentRoom != null)
            return false;
        if (localPlayer.ID < 1)
            localPlayer.ID = 1;
        currentRoom = new Room(roomName, roomOptions);
        currentRoom.players.Add(localPlayer);
        currentRoom.masterClientId = localPlayer.ID;
        return true;
    }

    public static bool LeaveRoom()
    {
        if (currentRoom == null)
            return false;
        currentRoom.players.Remove(localPlayer);
        currentRoom = null;
        return true;
    }

    public static void LoadLevel(string levelName)
    {
        SceneManager.LoadScene(levelName);
    }

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group)
    {
        if (currentRoom == null)
        {
            Debug.LogError("PhotonNetwork.Instantiate " + prefabName + ": the client is not in a room");
            return null;
        }
        GameObject prefab = Resources.Load<GameObject>(prefabName);
        if (prefab == null)
        {
            Debug.LogError("PhotonNetwork.Instantiate: no prefab named " + prefabName);
            return null;
        }
        GameObject go = Object.Instantiate(prefab, position, rotation);
        foreach (PhotonView view in go.transform.GetComponentsInChildren<PhotonView>(true))
        {
            view.ownerId = localPlayer.ID;
            view.viewID = localPlayer.ID * 1000 + (++lastViewNumber);
        }
        return go;
    }

    public static void Destroy(GameObject targetGo)
    {
        Object.Destroy(targetGo);
    }

    internal static PhotonPlayer FindPlayer(int id)
    {
        if (localPlayer.ID == id)
            return localPlayer;
        if (currentRoom != null)
        {
            foreach (PhotonPlayer p in currentRoom.players)
            {
                if (p.ID == id)
                    return p;
            }
        }
        return null;
    }
}

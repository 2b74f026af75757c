// Stand-in for Photon PUN's PhotonNetwork (the library is not available here): only the members the game calls, as the local client of the in-process PhotonServer.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

// The client's state changes at once; its callbacks come at the start of a following frame.
public static class PhotonNetwork
{
    internal static bool isConnected;
    internal static bool inLobby;
    internal static string gameVersion;
    internal static Room currentRoom;
    internal static readonly PhotonPlayer localPlayer = new PhotonPlayer(-1, string.Empty, true);

    /// <summary>
    /// This stub only stores the level, while PUN uses it to decide how much it logs.
    /// </summary>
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
        get { return PhotonServer.time; }
    }

    public static bool ConnectUsingSettings(string gameVersion)
    {
        if (isConnected)
        {
            Debug.LogWarning("ConnectUsingSettings() failed: the client is connected already");
            return false;
        }
        PhotonNetwork.gameVersion = gameVersion;
        isConnected = true;
        ReachMaster();
        return true;
    }

    // On the master server: in the lobby (autoJoinLobby) or ready for matchmaking.
    static void ReachMaster()
    {
        inLobby = autoJoinLobby;
        string callback = inLobby ? "OnJoinedLobby" : "OnConnectedToMaster";
        PhotonServer.Post(() => PhotonServer.Broadcast(callback, null));
    }

    public static void Disconnect()
    {
        if (!isConnected)
            return;
        if (currentRoom != null)
            Leave();
        isConnected = false;
        inLobby = false;
        PhotonServer.Post(() => PhotonServer.Broadcast("OnDisconnectedFromPhoton", null));
    }

    public static bool JoinRandomRoom()
    {
        if (!CanEnterRoom("JoinRandomRoom"))
            return false;
        Room found = PhotonServer.FindRandomRoom(gameVersion);
        if (found == null)
            PhotonServer.Post(() => PhotonServer.Broadcast("OnPhotonRandomJoinFailed", new object[] { (short)32760, "No match found" }));
        else
            Enter(found, false);
        return true;
    }

    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        if (!CanEnterRoom("CreateRoom"))
            return false;
        // This stub only handles null, giving the room a GUID name. PUN also accepts an empty name
        // and lets the server choose one.
        if (roomName == null)
            roomName = Guid.NewGuid().ToString();
        if (PhotonServer.FindRoom(roomName) != null)
        {
            PhotonServer.Post(() => PhotonServer.Broadcast("OnPhotonCreateRoomFailed", new object[] { (short)32766, "A game with the specified id already exist." }));
            return true;
        }
        Enter(PhotonServer.OpenRoom(roomName, roomOptions == null ? (byte)0 : roomOptions.maxPlayers, gameVersion), true);
        return true;
    }

    static bool CanEnterRoom(string operation)
    {
        if (isConnected && currentRoom == null)
            return true;
        Debug.LogError(operation + " failed: the client is " + (isConnected ? "in a room already" : "not connected"));
        return false;
    }

    static void Enter(Room room, bool created)
    {
        if (inLobby)
        {
            inLobby = false;
            PhotonServer.Post(() => PhotonServer.Broadcast("OnLeftLobby", null));
        }
        currentRoom = room;
        if (created)
            PhotonServer.Post(() => PhotonServer.Broadcast("OnCreatedRoom", null));
        PhotonServer.Post(() => PhotonServer.Broadcast("OnJoinedRoom", null));
        PhotonServer.Enter(room, localPlayer);
    }

    public static bool LeaveRoom()
    {
        if (currentRoom == null)
        {
            Debug.LogWarning("LeaveRoom() failed: the client is not in a room");
            return false;
        }
        Leave();
        // Back on the master server a frame later, unless disconnected by then.
        PhotonServer.Post(() => { if (isConnected && currentRoom == null) ReachMaster(); });
        return true;
    }

    // The player's objects stay (the game sets autoCleanUpPlayerObjects false; the flag is only kept).
    static void Leave()
    {
        PhotonServer.Exit(currentRoom, localPlayer);
        currentRoom = null;
        localPlayer.ID = -1;
        PhotonServer.Post(() => PhotonServer.Broadcast("OnLeftRoom", null));
    }

    public static void LoadLevel(string levelName)
    {
        if (automaticallySyncScene && isMasterClient)
            PhotonServer.Record("Others", "LoadLevel " + levelName);
        PhotonServer.PauseForLoad();
        SceneManager.LoadScene(levelName);
    }

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group)
    {
        if (currentRoom == null)
        {
            Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". The client should be in a room");
            return null;
        }
        // The group argument is ignored here, while PUN uses it as the interest group of the
        // object's PhotonViews.
        PhotonServer.NetEvent e = PhotonServer.Instantiate(currentRoom, localPlayer, prefabName, position, rotation);
        return e == null ? null : PhotonServer.Clone(e);
    }

    public static void Destroy(GameObject targetGo)
    {
        if (targetGo == null)
            return;
        PhotonView[] views = targetGo.GetComponentsInChildren<PhotonView>(true);
        if (currentRoom != null && views.Length > 0)
        {
            // PUN lets only the owner or the master client network-remove an object. This stub
            // lets any client remove an object whose owner is known, master or not.
            if (!views[0].isMine)
            {
                // Every other player is simulated and runs no game code: when the game network-removes their object on every
                // client (as Human.Die does), the owner's own call is the one that removes it, and that reaches this client next frame.
                if (views[0].owner != null)
                {
                    PhotonServer.Remove(currentRoom, views, targetGo);
                    return;
                }
                Debug.LogError("Failed to 'network-remove' GameObject. Client is neither owner nor masterClient taking over for owner who left: " + targetGo.name);
                return;
            }
            PhotonServer.Remove(currentRoom, views);
        }
        UnityEngine.Object.Destroy(targetGo);
    }

    internal static PhotonPlayer FindPlayer(int id)
    {
        if (currentRoom == null)
            return localPlayer.ID == id ? localPlayer : null;
        return currentRoom.players.Find(p => p.ID == id);
    }
}

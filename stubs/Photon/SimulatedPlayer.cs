// Stand-in for the other players of a Photon room (there are none here): a player simulated in the in-process PhotonServer, for host/ and tests.
using System;
using UnityEngine;

// It has no game copy; what it does reaches the local client at the start of a following frame.
public class SimulatedPlayer
{
    Room room;

    public PhotonPlayer Player { get; private set; }

    SimulatedPlayer(string nickName, Room room)
    {
        Player = new PhotonPlayer(-1, nickName, false);
        this.room = room;
        PhotonServer.Enter(room, Player);
    }

    // Opens a room as its master client; the local player finds it with JoinRandomRoom (same game version, open, visible, not full).
    public static SimulatedPlayer OpenRoom(string nickName, string roomName, byte maxPlayers = 4, string gameVersion = "1")
    {
        if (PhotonServer.FindRoom(roomName) != null)
            throw new InvalidOperationException("A room named " + roomName + " exists already");
        return new SimulatedPlayer(nickName, PhotonServer.OpenRoom(roomName, maxPlayers, gameVersion));
    }

    // Joins the named room, or the local player's room when no name is given.
    public static SimulatedPlayer Join(string nickName, string roomName = null)
    {
        Room room = roomName == null ? PhotonNetwork.room : PhotonServer.FindRoom(roomName);
        if (room == null)
            throw new InvalidOperationException(roomName == null ? "The local player is not in a room" : "No room named " + roomName);
        if (!room.IsOpen || room.IsFull)
            throw new InvalidOperationException("The room " + room.Name + " is " + (room.IsOpen ? "full" : "closed"));
        return new SimulatedPlayer(nickName, room);
    }

    // Their avatar: a network instantiation of the prefab, buffered. On the local client it is a remote copy (owner them, isMine
    // false). Returns the view ID of the prefab's first PhotonView.
    public int Spawn(string prefabName, Vector3 position)
    {
        PhotonServer.NetEvent e = PhotonServer.Instantiate(InRoom(), Player, prefabName, position, Quaternion.identity);
        if (e == null)
            throw new InvalidOperationException("No prefab named " + prefabName + " with a PhotonView");
        return e.viewIDs[0];
    }

    // An RPC as them to a view: the local copy's [PunRPC] method runs with PhotonMessageInfo.sender them (MasterClient only when the
    // local player is master; OthersBuffered also reaches a local player who joins later).
    public void Rpc(int viewID, string methodName, PhotonTargets target, params object[] args)
    {
        PhotonServer.SendRpc(InRoom(), Player, viewID, methodName, target, args);
    }

    // Synchronization as them: the local copy of the view reads these values in OnPhotonSerializeView, in the order it reads them.
    public void SendState(int viewID, params object[] values)
    {
        PhotonServer.ReceiveState(InRoom(), Player, viewID, values);
    }

    // Their objects stay in the room; the local client gets OnMasterClientSwitched (when they were master) and OnPhotonPlayerDisconnected.
    public void Leave()
    {
        PhotonServer.Exit(InRoom(), Player);
        room = null;
    }

    Room InRoom()
    {
        if (room == null)
            throw new InvalidOperationException(Player + " has left the room");
        return room;
    }
}

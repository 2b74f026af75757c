// Stand-in for the Photon server (not available here): rooms, buffered events and the local client's event queue, in the same process.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

// Events for the local client are serviced at the start of a frame (Engine.FrameStart), paused while PhotonNetwork.LoadLevel loads.
// The other players are simulated (SimulatedPlayer) and have no game copies: what the local player sends them is recorded in Sent.
public static class PhotonServer
{
    // One message in a room: an instantiation (prefab set) or an RPC (method set, one view).
    internal class NetEvent
    {
        public PhotonPlayer sender;
        public int ownerId;
        public double time;
        public string prefab;
        public Vector3 position;
        public Quaternion rotation;
        public int[] viewIDs;
        public string method;
        public object[] args;
        public string text;
    }

    // Player views take IDs from ownerId * ViewIdRange + 1, above the scene's (below 1000) and the cars' (from 1000).
    const int ViewIdRange = 100000;
    const double SerializeInterval = 0.1;

    static readonly List<Room> rooms = new List<Room>();
    static readonly Queue<Action> incoming = new Queue<Action>();
    static int loadFrame = int.MinValue / 2;
    static double nextSerialize;
    internal static double time;

    // What the local player sent to the other players, one line each.
    public static readonly List<string> Sent = new List<string>();

    static PhotonServer()
    {
        Engine.FrameStart += Service;
    }

    // Forgets every room, queued event and the local client's connection (for tests).
    public static void Reset()
    {
        rooms.Clear();
        incoming.Clear();
        Sent.Clear();
        loadFrame = int.MinValue / 2;
        PhotonNetwork.isConnected = false;
        PhotonNetwork.inLobby = false;
        PhotonNetwork.currentRoom = null;
        PhotonNetwork.localPlayer.ID = -1;
        PhotonNetwork.autoJoinLobby = true;
        PhotonNetwork.automaticallySyncScene = false;
        PhotonNetwork.autoCleanUpPlayerObjects = true;
        PhotonView.Forget();
    }

    // The network clock follows the loop's unscaled time, so it runs on when timeScale is 0.
    static void Service()
    {
        time += Time.unscaledDeltaTime;
        for (int n = incoming.Count; n > 0 && incoming.Count > 0 && !Paused; n--)
        {
            try { incoming.Dequeue()(); }
            catch (Exception e) { Debug.LogException(e); }
        }
        if (!Paused && time >= nextSerialize)
        {
            nextSerialize = time + SerializeInterval;
            SerializeOwnViews();
        }
    }

    internal static void Post(Action action)
    {
        incoming.Enqueue(action);
    }

    // Until the scene requested now has loaded (at the end of this frame or the next), no event is serviced.
    static bool Paused
    {
        get { return Time.frameCount <= loadFrame + 1; }
    }

    internal static void PauseForLoad()
    {
        loadFrame = Time.frameCount;
    }

    // An event for the local client, if it is in that room (then and when serviced).
    static void ToLocal(Room room, Action action)
    {
        if (PhotonNetwork.currentRoom == room)
            Post(() => { if (PhotonNetwork.currentRoom == room) action(); });
    }

    // A PUN callback by name to every live behaviour.
    internal static void Broadcast(string callback, object arg)
    {
        foreach (MonoBehaviour b in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
        {
            if (b != null)
                Engine.Call(b, callback, arg);
        }
    }

    internal static void Record(string receivers, string what)
    {
        Sent.Add(PhotonNetwork.localPlayer + " -> " + receivers + ": " + what);
    }

    internal static Room FindRoom(string name)
    {
        return rooms.Find(r => r.Name == name);
    }

    internal static Room FindRandomRoom(string gameVersion)
    {
        return rooms.Find(r => r.IsOpen && r.IsVisible && !r.IsFull && r.gameVersion == gameVersion);
    }

    internal static Room OpenRoom(string name, byte maxPlayers, string gameVersion)
    {
        var room = new Room(name, maxPlayers, gameVersion);
        rooms.Add(room);
        return room;
    }

    // The first player of a room is its master client. A joining local player gets the room's buffered events.
    internal static void Enter(Room room, PhotonPlayer player)
    {
        player.ID = room.nextActorId++;
        room.players.Add(player);
        if (room.players.Count == 1)
            room.masterClientId = player.ID;
        if (player.isLocal)
        {
            foreach (NetEvent e in room.buffer)
                ToLocal(room, () => Deliver(e));
            return;
        }
        ToLocal(room, () => Broadcast("OnPhotonPlayerConnected", player));
        foreach (NetEvent e in room.buffer)
        {
            if (e.sender == PhotonNetwork.localPlayer)
                Sent.Add("(buffered, to " + player + ") " + e.text);
        }
    }

    // When the master client leaves, the player with the lowest ID takes over. An empty room closes.
    internal static void Exit(Room room, PhotonPlayer player)
    {
        bool wasMaster = room.masterClientId == player.ID;
        room.players.Remove(player);
        if (room.players.Count == 0)
        {
            rooms.Remove(room);
            return;
        }
        PhotonPlayer master = null;
        if (wasMaster)
        {
            master = room.players.OrderBy(p => p.ID).First();
            room.masterClientId = master.ID;
        }
        if (player.isLocal)
            return;
        if (master != null)
            ToLocal(room, () => Broadcast("OnMasterClientSwitched", master));
        ToLocal(room, () => Broadcast("OnPhotonPlayerDisconnected", player));
    }

    // A network instantiation, buffered for later joiners; the sender's own copy is made by the caller.
    internal static NetEvent Instantiate(Room room, PhotonPlayer sender, string prefabName, Vector3 position, Quaternion rotation)
    {
        GameObject prefab = Resources.Load<GameObject>(prefabName);
        int count = prefab == null ? 0 : prefab.GetComponentsInChildren<PhotonView>(true).Length;
        if (count == 0)
        {
            Debug.LogError("PhotonNetwork.Instantiate: no prefab named " + prefabName + " with a PhotonView");
            return null;
        }
        var e = new NetEvent { sender = sender, ownerId = sender.ID, time = time, prefab = prefabName, position = position, rotation = rotation, viewIDs = new int[count] };
        for (int i = 0; i < count; i++)
            e.viewIDs[i] = sender.ID * ViewIdRange + ++sender.lastViewNumber;
        e.text = sender + " -> Others (buffered): Instantiate " + prefabName + " at " + position + ", views " + string.Join(", ", e.viewIDs);
        room.buffer.Add(e);
        if (sender.isLocal)
            Sent.Add(e.text);
        else
            ToLocal(room, () => Deliver(e));
        return e;
    }

    // The clone's views get their IDs and owner before they wake, as PUN sets them on the prefab around the instantiation.
    internal static GameObject Clone(NetEvent e)
    {
        GameObject prefab = Resources.Load<GameObject>(e.prefab);
        PhotonView[] templates = prefab.GetComponentsInChildren<PhotonView>(true);
        int[] ids = templates.Select(v => v.id).ToArray();
        int[] owners = templates.Select(v => v.ownerId).ToArray();
        GameObject go;
        try
        {
            for (int i = 0; i < templates.Length; i++)
            {
                templates[i].id = e.viewIDs[i];
                templates[i].ownerId = e.ownerId;
            }
            go = UnityEngine.Object.Instantiate(prefab, e.position, e.rotation);
        }
        finally
        {
            for (int i = 0; i < templates.Length; i++)
            {
                templates[i].id = ids[i];
                templates[i].ownerId = owners[i];
            }
        }
        foreach (PhotonView view in go.GetComponentsInChildren<PhotonView>(true))
            view.Register();
        return go;
    }

    // An event from another player reaching the local client. A remote copy starts from the state it was spawned with: it is
    // serialized once and reads that back, as if its owner had sent it; after that it only reads what SimulatedPlayer.SendState sends.
    static void Deliver(NetEvent e)
    {
        if (e.method != null)
        {
            PhotonView target = PhotonView.Find(e.viewIDs[0]);
            if (target == null)
                Debug.LogWarning("Received RPC \"" + e.method + "\" for viewID " + e.viewIDs[0] + " but this PhotonView does not exist");
            else
                Execute(target, e);
            return;
        }
        GameObject go = Clone(e);
        if (e.ownerId == PhotonNetwork.localPlayer.ID)
            return;
        foreach (PhotonView view in go.GetComponentsInChildren<PhotonView>(true))
        {
            if (view.synchronization == ViewSynchronization.Off)
                continue;
            var written = new PhotonStream(true, null);
            Serialize(view, written, e.sender);
            if (written.ToArray().Length > 0)
                Serialize(view, new PhotonStream(false, written.ToArray()), e.sender);
        }
    }

    internal static void ReceiveState(Room room, PhotonPlayer sender, int viewID, object[] values)
    {
        ToLocal(room, () =>
        {
            PhotonView view = PhotonView.Find(viewID);
            if (view == null)
                Debug.LogWarning("Received state for viewID " + viewID + " but this PhotonView does not exist");
            else
                Serialize(view, new PhotonStream(false, values), sender);
        });
    }

    // OnPhotonSerializeView of every behaviour on the view's object (disabled ones too), all reading or writing one stream.
    static void Serialize(PhotonView view, PhotonStream stream, PhotonPlayer sender)
    {
        var info = new PhotonMessageInfo(sender, time, view);
        foreach (MonoBehaviour b in view.GetComponents<MonoBehaviour>())
        {
            MethodInfo m = b == null ? null : Engine.Methods(b.GetType(), "OnPhotonSerializeView").FirstOrDefault(x => x.GetParameters().Length == 2);
            if (m == null)
                continue;
            try { m.Invoke(b, new object[] { stream, info }); }
            catch (TargetInvocationException x) { Debug.LogException(x.InnerException); }
        }
    }

    // The owner's side of synchronization: the local player's synchronized views write their state (no one reads it here).
    static void SerializeOwnViews()
    {
        if (PhotonNetwork.currentRoom == null)
            return;
        foreach (PhotonView view in PhotonView.All())
        {
            if (view.id != 0 && view.synchronization != ViewSynchronization.Off && view.gameObject.activeInHierarchy && view.isMine)
                Serialize(view, new PhotonStream(true, null), PhotonNetwork.localPlayer);
        }
    }

    static NetEvent Rpc(PhotonPlayer sender, int viewID, string method, object[] args)
    {
        // An enum travels as its int value.
        args = (args ?? new object[0]).Select(a => a is Enum ? Convert.ToInt32(a) : a).ToArray();
        return new NetEvent { sender = sender, ownerId = sender.ID, time = time, viewIDs = new[] { viewID }, method = method, args = args };
    }

    static string Text(NetEvent e, string receivers)
    {
        string args = string.Join(", ", e.args.Select(a => a == null ? "null" : a is string ? "\"" + a + "\"" : Convert.ToString(a, CultureInfo.InvariantCulture)));
        return e.sender + " -> " + receivers + ": " + e.method + "(" + args + ") on view " + e.viewIDs[0];
    }

    // An RPC of the local player: All, the master client (when that is the local player) and the local player itself run it at once.
    internal static void SendRpc(PhotonView view, string method, PhotonTargets target, PhotonPlayer toPlayer, object[] args)
    {
        Room room = PhotonNetwork.currentRoom;
        if (room == null)
        {
            Debug.LogError("PhotonView.RPC " + method + " failed: the client is not in a room");
            return;
        }
        if (view.viewID == 0)
        {
            Debug.LogError("Illegal view ID:0 method: " + method + " GO:" + view.gameObject.name);
            return;
        }
        NetEvent e = Rpc(PhotonNetwork.localPlayer, view.viewID, method, args);
        bool local = toPlayer != null ? toPlayer.ID == PhotonNetwork.localPlayer.ID
            : target == PhotonTargets.All || (target == PhotonTargets.MasterClient && PhotonNetwork.isMasterClient);
        bool othersToo = toPlayer != null ? !local : target != PhotonTargets.MasterClient || !local;
        e.text = Text(e, toPlayer != null ? toPlayer.ToString() : target.ToString());
        if (toPlayer == null && target == PhotonTargets.OthersBuffered)
            room.buffer.Add(e);
        if (othersToo)
            Sent.Add(e.text);
        if (local)
            Execute(view, e);
    }

    // An RPC of a simulated player; MasterClient reaches the local player only when it is the master client.
    internal static void SendRpc(Room room, PhotonPlayer sender, int viewID, string method, PhotonTargets target, object[] args)
    {
        NetEvent e = Rpc(sender, viewID, method, args);
        e.text = Text(e, target.ToString());
        if (target == PhotonTargets.OthersBuffered)
            room.buffer.Add(e);
        if (target != PhotonTargets.MasterClient || (PhotonNetwork.currentRoom == room && PhotonNetwork.isMasterClient))
            ToLocal(room, () => Deliver(e));
    }

    // The [PunRPC] method by name on each behaviour of the view's object (private too); among overloads the one whose parameters
    // fit the arguments, with a trailing PhotonMessageInfo filled in when declared.
    static void Execute(PhotonView view, NetEvent e)
    {
        bool found = false;
        var info = new PhotonMessageInfo(e.sender, e.time, view);
        foreach (MonoBehaviour b in view.GetComponents<MonoBehaviour>())
        {
            if (b == null)
                continue;
            foreach (MethodInfo m in Engine.Methods(b.GetType(), e.method))
            {
                object[] call = m.IsDefined(typeof(PunRPC), true) ? Fit(m.GetParameters(), e.args, info) : null;
                if (call == null)
                    continue;
                found = true;
                try { m.Invoke(b, call); }
                catch (TargetInvocationException x) { Debug.LogException(x.InnerException); }
                break;
            }
        }
        if (!found)
            Debug.LogError("PhotonView with ID " + view.viewID + " has no method \"" + e.method + "\" marked with the [PunRPC] attribute that takes " + e.args.Length + " argument(s)");
    }

    static object[] Fit(ParameterInfo[] parameters, object[] args, PhotonMessageInfo info)
    {
        int n = parameters.Length;
        bool withInfo = n > 0 && parameters[n - 1].ParameterType == typeof(PhotonMessageInfo);
        if ((withInfo ? n - 1 : n) != args.Length)
            return null;
        var call = new object[n];
        for (int i = 0; i < args.Length; i++)
        {
            Type type = parameters[i].ParameterType;
            if (args[i] == null ? type.IsValueType : !type.IsInstanceOfType(args[i]))
                return null;
            call[i] = args[i];
        }
        if (withInfo)
            call[n - 1] = info;
        return call;
    }

    // PhotonNetwork.Destroy: the views' buffered instantiation and RPCs are dropped; the other players destroy their copies. When a
    // simulated owner removes them, the local copy (ownersObject) is destroyed as their event arrives.
    internal static void Remove(Room room, PhotonView[] views, GameObject ownersObject = null)
    {
        List<int> ids = views.Select(v => v.viewID).ToList();
        room.buffer.RemoveAll(e => e.viewIDs.Any(ids.Contains));
        if (ownersObject != null)
            ToLocal(room, () => UnityEngine.Object.Destroy(ownersObject));
        else
            Record("Others", "Destroy views " + string.Join(", ", ids));
    }

    // The owner changes at once; OnOwnershipTransfered(view, new owner, old owner) comes when the event returns from the server.
    internal static void TransferOwnership(PhotonView view, int newOwnerId)
    {
        PhotonPlayer oldOwner = view.owner;
        view.ownerId = newOwnerId;
        Room room = PhotonNetwork.currentRoom;
        if (room == null)
            return;
        PhotonPlayer newOwner = view.owner;
        Record("All", "TransferOwnership of view " + view.viewID + " to #" + newOwnerId);
        ToLocal(room, () => Broadcast("OnOwnershipTransfered", new object[] { view, newOwner, oldOwner }));
    }
}

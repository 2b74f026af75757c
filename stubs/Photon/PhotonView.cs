// Stand-in for Photon PUN's PhotonView (the library is not available here): only the members the game calls.
using System.Collections.Generic;
using UnityEngine;

public class PhotonView : MonoBehaviour
{
    // Every view with an ID, for Find.
    static readonly Dictionary<int, PhotonView> views = new Dictionary<int, PhotonView>();

    int id;

    public int ownerId;

    public ViewSynchronization synchronization;

    public int viewID
    {
        get { return id; }
        set
        {
            PhotonView registered;
            if (id != 0 && views.TryGetValue(id, out registered) && ReferenceEquals(registered, this))
                views.Remove(id);
            id = value;
            if (id != 0)
                views[id] = this;
        }
    }

    public PhotonPlayer owner
    {
        get { return PhotonNetwork.FindPlayer(ownerId); }
    }

    public bool isMine
    {
        get { return ownerId == PhotonNetwork.player.ID || (ownerId == 0 && PhotonNetwork.isMasterClient); }
    }

    public static PhotonView Find(int viewID)
    {
        PhotonView view;
        if (views.TryGetValue(viewID, out view) && view != null)
            return view;
        return null;
    }

    // Delivery is the in-process server's part (later work): nothing is sent yet.
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
    }

    public void RPC(string methodName, PhotonPlayer targetPlayer, params object[] parameters)
    {
    }

    public void TransferOwnership(PhotonPlayer newOwner)
    {
        ownerId = newOwner.ID;
    }

    void OnDestroy()
    {
        PhotonView registered;
        if (id != 0 && views.TryGetValue(id, out registered) && ReferenceEquals(registered, this))
            views.Remove(id);
    }
}

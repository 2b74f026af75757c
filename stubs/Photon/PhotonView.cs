// Stand-in for Photon PUN's PhotonView (the library is not available here): only the members the game calls; RPCs and ownership go through the in-process PhotonServer.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PhotonView : MonoBehaviour
{
    // Views by ID, a cache for Find; a stale entry (destroyed, prefab, ID changed) is looked up again.
    static readonly Dictionary<int, PhotonView> views = new Dictionary<int, PhotonView>();

    [SerializeField]
    internal int id;

    public int ownerId;

    public ViewSynchronization synchronization;

    public int viewID
    {
        get { return id; }
        set
        {
            id = value;
            Register();
        }
    }

    public PhotonPlayer owner
    {
        get { return PhotonNetwork.FindPlayer(ownerId); }
    }

    // A scene view (owner 0) and a view whose owner has left are the master client's.
    public bool isMine
    {
        get { return ownerId == PhotonNetwork.player.ID || (PhotonNetwork.isMasterClient && (ownerId == 0 || owner == null)); }
    }

    public static PhotonView Find(int viewID)
    {
        PhotonView view;
        if (views.TryGetValue(viewID, out view) && view != null && view.id == viewID && view.gameObject.live)
            return view;
        view = viewID == 0 ? null : All().FirstOrDefault(v => v.id == viewID);
        if (view != null)
            views[viewID] = view;
        return view;
    }

    // Every view of the live objects, inactive ones too.
    internal static List<PhotonView> All()
    {
        return Engine.AllGameObjects().SelectMany(g => g.components.OfType<PhotonView>()).Where(v => v != null).ToList();
    }

    internal void Register()
    {
        if (id != 0)
            views[id] = this;
    }

    internal static void Forget()
    {
        views.Clear();
    }

    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        PhotonServer.SendRpc(this, methodName, target, null, parameters);
    }

    public void RPC(string methodName, PhotonPlayer targetPlayer, params object[] parameters)
    {
        if (targetPlayer == null)
        {
            Debug.LogError("PhotonView.RPC " + methodName + ": the target player is null");
            return;
        }
        PhotonServer.SendRpc(this, methodName, PhotonTargets.Others, targetPlayer, parameters);
    }

    public void TransferOwnership(PhotonPlayer newOwner)
    {
        PhotonServer.TransferOwnership(this, newOwner == null ? 0 : newOwner.ID);
    }
}

// Stand-in for Photon PUN's GameObject.GetPhotonView() extension (the library is not available here).
using UnityEngine;

public static class PhotonViewExtensions
{
    public static PhotonView GetPhotonView(this GameObject go)
    {
        return go.GetComponent<PhotonView>();
    }
}

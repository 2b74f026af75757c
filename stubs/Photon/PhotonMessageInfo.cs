// Stand-in for Photon PUN's PhotonMessageInfo (the library is not available here): only the members the game calls.
public struct PhotonMessageInfo
{
    public readonly PhotonPlayer sender;
    public readonly PhotonView photonView;
    public readonly double timestamp;

    internal PhotonMessageInfo(PhotonPlayer sender, double timestamp, PhotonView photonView)
    {
        this.sender = sender;
        this.timestamp = timestamp;
        this.photonView = photonView;
    }
}

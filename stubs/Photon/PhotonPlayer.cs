// Stand-in for Photon PUN's PhotonPlayer (the library is not available here): only the members the game calls.
public class PhotonPlayer
{
    internal readonly bool isLocal;
    internal int lastViewNumber;

    public int ID { get; internal set; }

    public string NickName { get; internal set; }

    internal PhotonPlayer(int id, string nickName, bool isLocal)
    {
        ID = id;
        NickName = nickName;
        this.isLocal = isLocal;
    }

    public override string ToString()
    {
        return "#" + ID + " '" + NickName + "'";
    }
}

// Stand-in for Photon PUN's PhotonStream (the library is not available here): only the members the game calls.
using System.Collections.Generic;

public class PhotonStream
{
    readonly List<object> data = new List<object>();
    int readIndex;

    public bool isWriting { get; private set; }

    internal PhotonStream(bool write, object[] incoming)
    {
        isWriting = write;
        if (incoming != null)
            data.AddRange(incoming);
    }

    public void SendNext(object obj)
    {
        if (isWriting)
            data.Add(obj);
    }

    public object ReceiveNext()
    {
        if (isWriting || readIndex >= data.Count)
            return null;
        return data[readIndex++];
    }

    internal object[] ToArray()
    {
        return data.ToArray();
    }
}

// Stand-in for Photon PUN's Room (the library is not available here): only the members the game calls.
using System.Collections.Generic;

public class Room
{
    internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
    internal int masterClientId;
    internal readonly byte maxPlayers;

    public string Name { get; private set; }

    public int PlayerCount
    {
        get { return players.Count; }
    }

    public bool IsOpen { get; set; } = true;

    public bool IsVisible { get; set; } = true;

    internal Room(string name, RoomOptions options)
    {
        Name = name;
        if (options != null)
            maxPlayers = options.maxPlayers;
    }
}

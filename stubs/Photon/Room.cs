// Stand-in for Photon PUN's Room (the library is not available here): only the members the game calls, plus what the in-process server keeps per room.
using System.Collections.Generic;

public class Room
{
    internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
    internal readonly List<PhotonServer.NetEvent> buffer = new List<PhotonServer.NetEvent>();
    internal readonly byte maxPlayers;
    internal readonly string gameVersion;
    internal int masterClientId;
    internal int nextActorId = 1;

    public string Name { get; private set; }

    public int PlayerCount
    {
        get { return players.Count; }
    }

    public bool IsOpen { get; set; } = true;

    public bool IsVisible { get; set; } = true;

    internal Room(string name, byte maxPlayers, string gameVersion)
    {
        Name = name;
        this.maxPlayers = maxPlayers;
        this.gameVersion = gameVersion;
    }

    internal bool IsFull
    {
        get { return maxPlayers > 0 && players.Count >= maxPlayers; }
    }
}

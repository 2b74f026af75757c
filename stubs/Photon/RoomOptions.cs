// Stand-in for Photon PUN's RoomOptions (the library is not available here): only the members the game calls.
public class RoomOptions
{
    public byte maxPlayers;
}

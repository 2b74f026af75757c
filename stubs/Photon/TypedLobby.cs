// Stand-in for Photon PUN's TypedLobby (the library is not available here): the game only passes null.
public class TypedLobby
{
}

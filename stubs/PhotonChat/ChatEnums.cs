// Stand-in for Photon Chat's enums ChatState and ChatDisconnectCause (the library is not available here): only what the game names.
namespace ExitGames.Client.Photon.Chat
{
    public enum ChatState
    {
    }

    public enum ChatDisconnectCause
    {
        None
    }
}

// Stand-in for Photon Chat's enums ChatState and ChatDisconnectCause (the library is not available here): only the values the stand-in reports.
namespace ExitGames.Client.Photon.Chat
{
    public enum ChatState
    {
        Uninitialized,
        ConnectedToFrontEnd,
        Disconnected
    }

    public enum ChatDisconnectCause
    {
        None
    }
}

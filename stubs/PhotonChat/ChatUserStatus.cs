// Stand-in for Photon Chat's ChatUserStatus (the library is not available here): only the values the game uses.
namespace ExitGames.Client.Photon.Chat
{
    public static class ChatUserStatus
    {
        public const int Offline = 0;
        public const int Online = 2;
        public const int Playing = 6;
    }
}

// Stand-in for Photon Chat's AuthenticationValues (the library is not available here): only the members the game calls.
namespace ExitGames.Client.Photon.Chat
{
    public class AuthenticationValues
    {
        internal readonly string userId;

        public AuthenticationValues(string userId)
        {
            this.userId = userId;
        }
    }
}

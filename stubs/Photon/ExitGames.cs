// Stand-in for Photon's ExitGames.Client.Photon Hashtable and DebugLevel (the library is not available here): the game only names them.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    public class Hashtable : Dictionary<object, object>
    {
    }

    public enum DebugLevel
    {
    }
}

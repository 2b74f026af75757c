// Stand-in for the PUN 2 namespaces Photon.Pun and Photon.Realtime (not available here): the game only names them in using lines.
namespace Photon.Pun
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace Photon.Realtime
{
    internal static class NamespacePlaceholder
    {
    }
}

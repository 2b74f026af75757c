// Stand-in for the namespaces of CnControls and the A* Pathfinding Project (not available here): the game only names them in using lines.
namespace CnControls
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace Pathfinding
{
    internal static class NamespacePlaceholder
    {
    }
}

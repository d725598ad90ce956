// Stand-in of PlayMaker (Hutong Games' visual scripting plugin): its namespace, which three views import and use
// nothing from. A namespace exists in another assembly only through a type, hence the marker.
namespace HutongGames.PlayMaker
{
    internal sealed class NamespaceMarker
    {
    }
}

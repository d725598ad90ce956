// Stand-in of the Unity engine (UnityEngine): namespaces that some files import and use nothing from.
namespace UnityEngine.UI
{
    internal sealed class NamespaceMarker
    {
    }
}

namespace UnityEngine.Internal
{
    internal sealed class NamespaceMarker
    {
    }
}

// Stand-in of the outside SDK whose namespace is com.wpf.SDK: ssVehicle imports it and uses nothing from it.
// A namespace exists in another assembly only through a type, hence the marker.
namespace com.wpf.SDK
{
    internal sealed class NamespaceMarker
    {
    }
}

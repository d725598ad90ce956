// Vehicle.cs imports these namespaces and uses nothing from them; they are declared so that its usings resolve.
namespace ssGameSystem
{
}

namespace com.wpf.SDK
{
}

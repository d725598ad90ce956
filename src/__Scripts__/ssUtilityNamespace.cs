// The buffers under __Scripts__ import this namespace and use nothing from it; it is declared so that their usings resolve.
namespace ssUtility
{
}

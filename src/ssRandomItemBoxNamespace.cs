// ssRandomItemBox.cs imports this namespace and uses nothing from it; it is declared so that its using resolves.
namespace GameLogEnum
{
}

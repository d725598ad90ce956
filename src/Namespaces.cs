// Namespaces of the game's own code that some scripts import and use nothing from; declared here, empty (a
// namespace declared in this assembly needs no type). None bears an outside maker's name; the two that do
// (PlayMaker's HutongGames.PlayMaker, com.wpf.SDK) are under stubs/.

// ssUtility: the ss prefix of the game's own classes; imported by the buffers in __Scripts__.
namespace ssUtility
{
}

// ssGameSystem: the ss prefix again; imported by ssVehicle (Assets/projects/ShadowShake/Scripts/Vehicle.cs).
namespace ssGameSystem
{
}

// GameLogEnum: the game's log enumerations; imported by ssRandomItemBox.
namespace GameLogEnum
{
}

// Meta.Consts, Meta.Protocol: taken as the constants and protocol of the game's TDR metalibs (its generated code,
// whose libraries are the MetaLib classes of Protocol and SSRes); imported by Share.
namespace Meta.Consts
{
}

namespace Meta.Protocol
{
}

// GameSimple: imported by the menus MenuPopUp, MenuPowerUp and MenuQuest.
namespace GameSimple
{
}

// SimpleSurvival, SimpleSurvival.Config: imported by MenuNews.
namespace SimpleSurvival.Config
{
}

// Blade: imported by MenuGameRecord.
namespace Blade
{
}

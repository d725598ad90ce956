// Namespaces that menu files import (MenuPopUp, MenuQuest, MenuPowerUp: GameSimple; MenuNews: SimpleSurvival,
// SimpleSurvival.Config; MenuGameRecord: Blade; Share: Meta.Consts, Meta.Protocol; the views ViewGarage, ViewInGame,
// ViewGameEnd: PlayMaker's HutongGames.PlayMaker) and take nothing from.
namespace GameSimple { }
namespace SimpleSurvival.Config { }
namespace Blade { }
namespace Meta.Consts { }
namespace Meta.Protocol { }
namespace HutongGames.PlayMaker { }

using Barrage;
using AvatarBump.Logic.Mode.Arcade;
using Barrage.Collisions;
using Barrage.Items;

namespace AvatarBump.Logic.Mode
{
  /// <summary>
  /// Subscribers receive the game's data object as the only argument.
  /// </summary>
  delegate void GameEventHandler(GameData data);
}

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Barrage;
using Barrage.Global;
using Barrage.Shaders;
using Barrage.Meshes.Text;
using Barrage.Players;
using Barrage.GUI;
using Barrage.GUI.Controls;
using Barrage.GameUtils.Meshes;
using Barrage.Sound;
using Barrage.GameUtils.Template;
using Barrage.Language;
using AvatarBump.Logic;

namespace AvatarBump.Template.Controls
{
  /// <summary>
  /// Listed from least to most restrictive: every player, signed-in players only, Live-enabled
  /// players only.
  /// </summary>
  public enum PlayerLevel
  {
    All,
    SignedIn,
    LiveEnabled,
  }


  public delegate void ABPlayerSelectChangePotHandler(ABPlayerSelect playerSelect, PlayerIndex playerIndex, PotSelection potSelection);
  public delegate void ABPlayerSelectAcceptedHandler();
  public delegate void ABPlayerSelectCancelledHandler();
  public delegate void ABPlayerSelectNotEnoughPlayersHandler(ABPlayerSelect playerSelect);
  /// <summary>
  /// Unlike the other handlers this one returns a bool, so the raiser gets an answer back from each
  /// call.
  /// </summary>
  public delegate bool ABPlayerSelectHandler(ABPlayerSelect playerSelect);
}

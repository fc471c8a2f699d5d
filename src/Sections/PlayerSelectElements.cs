/*
 * String keys naming the player-select screen's sign-in, continue and back buttons, kept as
 * constants so every use shares one spelling. BackButton holds the same text the credits screen
 * passes to translation for its back hint.
 */
using Barrage;
using Barrage.Controllers;
using Barrage.GameUtils.Meshes;
using Barrage.GameUtils.Template;
using Barrage.GameUtils.Template.Controls;
using Barrage.GUI;
using Barrage.GUI.Controls;
using Barrage.GUI.Elements;
using Barrage.Language;
using Barrage.Networking;
using Barrage.Players;
using Barrage.Sound;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using AvatarBump.Logic;
using AvatarBump.Template.Controls;

namespace AvatarBump.Sections
{
  static class PlayerSelectElements
  {
    public const string SignInButton = "SIGN_IN";
    public const string ContinueButton = "CONTINUE";
    public const string BackButton = "BACK";
  }
}

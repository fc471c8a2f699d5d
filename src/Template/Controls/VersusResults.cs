/*
 * Declares the callback type used when versus results are accepted. It takes no arguments and
 * returns nothing, so a handler learns nothing from the call beyond the fact that acceptance
 * happened.
 */
using Barrage;
using Barrage.Controllers;
using Barrage.GameUtils.Template.Controls;
using Barrage.GUI;
using Barrage.GUI.Controls;
using Barrage.GUI.Elements;
using Barrage.Language;
using Barrage.Sound;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using AvatarBump.Logic.Mode.Versus;
using Barrage.Items;
using Barrage.GameUtils.Meshes;
using AvatarBump.Logic.Mode;
using Barrage.Global;
using AvatarBump.Logic.Mode.Versus.VersusModes;
using Barrage.Elements;
using Barrage.GUI.Effects;

namespace AvatarBump.Template.Controls
{
  public delegate void ABVersusResultsAcceptedHandler();
}

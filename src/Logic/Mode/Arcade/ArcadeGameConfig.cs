/*
 * Base class for arcade mode configurations that fixes only the persistent data: a game set up
 * from such a config gets an ArcadePersistentGameData built from the config, while subclasses
 * still supply the mode, players, pots and IDs.
 */
using AvatarBump.Logic.Mode.Arcade.Solo;
using Microsoft.Xna.Framework;
using AvatarBump.Scores;
using Barrage.GameUtils.Player;
using Barrage.GUI.Storage;
using Barrage.GUI.Controls;
using Barrage.GUI.Controls.GroupControls;
using Barrage;
using Barrage.Global;
using Microsoft.Xna.Framework.Graphics;
using Barrage.Global.Timing;
using Barrage.Stages;
using Barrage.Meshes;
using Barrage.Electron.InterfaceFactory;
using Barrage.GameUtils.Template;
using Microsoft.Xna.Framework.GamerServices;
using Barrage.Language;
using Barrage.Task_System;

namespace AvatarBump.Logic.Mode.Arcade
{
    abstract class ArcadeGameConfig : GameConfig
    {
        public override PersistentGameData SetupPersistentData()
        {
            return new ArcadePersistentGameData(this);
        }
    }
}

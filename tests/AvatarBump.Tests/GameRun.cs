using System;
using System.IO;
using System.Reflection;
using Barrage.GameUtils.Storage;
using Barrage.Global;
using Microsoft.Xna.Framework.GamerServices;

namespace AvatarBump.Tests
{
    /// <summary>
    /// Runs the real game on the stand-in engine, fed pad commands, and returns what the screen
    /// printed.
    /// </summary>
    static class GameRun
    {
        /// <summary>
        /// A new, empty storage folder, as on a console that never ran the game.
        /// </summary>
        public static string NewSaves()
        {
            StorageManager.Instance.Folder = Path.Combine(Path.GetTempPath(), "avatarbump-tests-" + Guid.NewGuid().ToString("N"));
            return StorageManager.Instance.Folder;
        }

        /// <summary>
        /// The trial message shows once a run; runs in one test process share that flag, so each
        /// test says whether its run is the first.
        /// </summary>
        public static string Play(string commands, bool firstRun = false)
        {
            typeof(Sections.MainMenuSection).GetField("shownTrialMessage", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, !firstRun);
            Gamer.SignedInGamers.Clear();
            StringWriter output = new StringWriter();
            new Engine(1280, 720, true, true, true).Run(new AvatarBumpGame(), new StringReader(commands.Replace(";", "\n") + "\nquit\n"), output);
            return output.ToString();
        }
    }
}

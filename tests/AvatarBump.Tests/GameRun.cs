using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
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
        /// Each run starts as the program does: the high scores are read back from storage. The
        /// trial message shows once a run; runs in one test process share that flag, so each test
        /// says whether its run is the first.
        /// </summary>
        /// <param name="onNote">Called, at that point of the run, with each "#" line (the pad ignores them).</param>
        public static string Play(string commands, bool firstRun = false, Action<string> onNote = null)
        {
            typeof(Sections.MainMenuSection).GetField("shownTrialMessage", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, !firstRun);
            typeof(Scores.GameP2PScoreManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            Gamer.SignedInGamers.Clear();
            // The background list takes a random number once a process; taken here, it leaves
            // each run the same random numbers.
            RuntimeHelpers.RunClassConstructor(typeof(Logic.BackgroundManager).TypeHandle);
            StringWriter output = new StringWriter();
            new Engine(1280, 720, true, true, true).Run(new AvatarBumpGame(), new NoteReader(commands.Replace(";", "\n") + "\nquit\n", onNote), output);
            return output.ToString();
        }

        class NoteReader : StringReader
        {
            readonly Action<string> onNote;

            public NoteReader(string text, Action<string> onNote) : base(text) { this.onNote = onNote; }

            public override string ReadLine()
            {
                string line = base.ReadLine();
                if (line != null && onNote != null && line.TrimStart().StartsWith("#"))
                    onNote(line.Trim());
                return line;
            }
        }
    }
}

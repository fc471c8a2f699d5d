/*
 * Defines named playlists of versus modes and builds a sequence of rounds from them.
 * PlayList.CreateList picks a random mode for each round and avoids repeating the previous one
 * whenever the playlist has more than one mode. PlayListManager fills a fixed, shared set of
 * playlists once, in its static constructor: an "all modes" list, a mixed list, a strategic list
 * and one list per single mode.
 */
namespace AvatarBump.Logic.Mode.Versus
{
    using System.Collections.Generic;
    using Barrage.Global;
    using Barrage.Language;

    internal class PlayList
    {
        private string name;

        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        /// <summary>
        /// Modes may be added in any order; CreateList draws them by position in this list.
        /// </summary>
        private List<VersusGameMode> modes = new List<VersusGameMode>(8);

        public PlayList(string name)
        {
            this.name = name;
        }

        public void AddMode(VersusGameMode mode)
        {
            this.modes.Add(mode);
        }

        /// <summary>
        /// Returns roundCount modes; zero rounds gives an empty list.
        /// </summary>
        public List<VersusGameMode> CreateList(uint roundCount)
        {
            List<VersusGameMode> modes = new List<VersusGameMode>((int)roundCount);

            // Starts out of range so nothing is skipped before the first pick.
            int lastMode = this.modes.Count;

            for (int i = 0; i < roundCount; i++)
            {
                int mode;

                // The first round and any single-mode playlist draw from the full range, so a
                // one-mode list simply repeats its mode.
                if (i == 0 || this.modes.Count == 1)
                {
                    mode = GameMath.Random.Next(this.modes.Count);
                }
                else
                {
                    // Draws from one fewer slot and shifts past the previous pick: with 4 modes
                    // and last pick 2, the draw is 0 to 2, a 2 becomes 3, so index 2 cannot come
                    // up twice in a row and the other three stay equally likely.
                    mode = GameMath.Random.Next(this.modes.Count - 1);

                    if (mode >= lastMode)
                    {
                        mode++;
                    }
                }

                modes.Add(this.modes[mode]);
                lastMode = mode;
            }

            return modes;
        }
    }

    internal static class PlayListManager
    {
        /// <summary>
        /// Filled once by the static constructor; later callers all get this same list instance.
        /// </summary>
        private static List<PlayList> playLists;

        public static List<PlayList> PlayLists
        {
            get { return PlayListManager.playLists; }
        }

        static PlayListManager()
        {
            PlayListManager.playLists = new List<PlayList>();

            // Names are looked up in the language table only once, when this class is first used.
            PlayList playList = new PlayList(LanguageManager.Texts["PLAYLIST_ALL"]);

            // Adds every versus mode by casting each integer from 0 up to the Count member, which
            // relies on the mode values running contiguously from 0.
            for (int i = 0; i < (int)VersusGameMode.Count; i++)
            {
                playList.AddMode((VersusGameMode)i);
            }

            PlayListManager.playLists.Add(playList);

            playList = new PlayList(LanguageManager.Texts["PLAYLIST_DEATHMATCH"]);
            playList.AddMode(VersusGameMode.Deathmatch);

            PlayListManager.playLists.Add(playList);

            playList = new PlayList(LanguageManager.Texts["PLAYLIST_NOBRAINER"]);
            playList.AddMode(VersusGameMode.Deathmatch);
            playList.AddMode(VersusGameMode.Survival);
            playList.AddMode(VersusGameMode.Tag);
            playList.AddMode(VersusGameMode.Rambo);

            PlayListManager.playLists.Add(playList);

            playList = new PlayList(LanguageManager.Texts["PLAYLIST_STRATEGIC"]);
            playList.AddMode(VersusGameMode.Fox);
            playList.AddMode(VersusGameMode.Bomb);
            playList.AddMode(VersusGameMode.Catcher);
            playList.AddMode(VersusGameMode.Loot);

            PlayListManager.playLists.Add(playList);

            playList = new PlayList(LanguageManager.Texts["PLAYLIST_SURVIVAL"]);
            playList.AddMode(VersusGameMode.Survival);
            PlayListManager.playLists.Add(playList);

            playList = new PlayList(LanguageManager.Texts["PLAYLIST_BOMB"]);
            playList.AddMode(VersusGameMode.Bomb);
            PlayListManager.playLists.Add(playList);

            playList = new PlayList(LanguageManager.Texts["PLAYLIST_CATCHER"]);
            playList.AddMode(VersusGameMode.Catcher);
            PlayListManager.playLists.Add(playList);

            playList = new PlayList(LanguageManager.Texts["PLAYLIST_FOX"]);
            playList.AddMode(VersusGameMode.Fox);
            PlayListManager.playLists.Add(playList);

            playList = new PlayList(LanguageManager.Texts["PLAYLIST_LOOT"]);
            playList.AddMode(VersusGameMode.Loot);
            PlayListManager.playLists.Add(playList);

            playList = new PlayList(LanguageManager.Texts["PLAYLIST_RAMBO"]);
            playList.AddMode(VersusGameMode.Rambo);
            PlayListManager.playLists.Add(playList);

            playList = new PlayList(LanguageManager.Texts["PLAYLIST_TAG"]);
            playList.AddMode(VersusGameMode.Tag);
            PlayListManager.playLists.Add(playList);
        }
    }
}

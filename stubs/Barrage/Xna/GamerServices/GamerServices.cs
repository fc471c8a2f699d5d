// Stand-in for XNA 3.1's gamer services, which MonoGame lacks: the trial flag, the sign-in guide
// and the signed-in gamers. Nothing is bought and nobody is signed in until the sign-in guide signs
// a pad in as a local profile.
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide
    {
        /// <summary>
        /// The game runs as a trial. Only a test's own call may switch on the full version.
        /// </summary>
        public static bool SimulateTrialMode { get; set; } = true;
        public static bool IsTrialMode { get { return SimulateTrialMode; } }

        /// <summary>
        /// The sign-in guide closes at once, so it is never seen open.
        /// </summary>
        public static bool IsVisible { get { return false; } }

        /// <summary>
        /// The pad that pressed a button last; set by the console pad.
        /// </summary>
        public static PlayerIndex RequestingPad { get; set; }

        /// <summary>
        /// Signs the requesting pad in as a local profile.
        /// </summary>
        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            if (Gamer.SignedInGamers[RequestingPad] == null)
                Gamer.SignedInGamers.Add(new SignedInGamer(RequestingPad, "Player" + ((int)RequestingPad + 1)));
        }
    }

    public class GuideAlreadyVisibleException : Exception
    {
    }

    public enum GamerPresenceMode
    {
        None, AtMainMenu, BrowsingMenus, BrowsingMainMenu, ConfiguringSettings, InResults, LoadingStage,
        Playing, TutorialMode, ViewingLeaderboards, WaitingForPlayers, WatchingCredits,
    }

    public class GamerPresence
    {
        public GamerPresenceMode PresenceMode { get; set; }
        public int PresenceValue { get; set; }
    }

    public class SignedInGamerCollection : List<SignedInGamer>
    {
        /// <summary>
        /// The gamer signed in on the pad, or null.
        /// </summary>
        public SignedInGamer this[PlayerIndex index]
        {
            get { return Find(gamer => gamer.PlayerIndex == index); }
        }
    }

    public class Gamer
    {
        public static readonly SignedInGamerCollection SignedInGamers = new SignedInGamerCollection();

        public string Gamertag { get; protected set; }
    }

    public class SignedInGamer : Gamer
    {
        public SignedInGamer(PlayerIndex playerIndex, string gamertag)
        {
            PlayerIndex = playerIndex;
            Gamertag = gamertag;
            Presence = new GamerPresence();
        }

        public PlayerIndex PlayerIndex { get; private set; }
        public GamerPresence Presence { get; private set; }
        public GamerPrivileges Privileges { get; } = new GamerPrivileges();
    }

    /// <summary>
    /// A local profile has no online account.
    /// </summary>
    public class GamerPrivileges
    {
        public bool AllowOnlineSessions { get { return false; } }
    }

    /// <summary>
    /// An avatar's look; the stand-in has no avatar data, only the object.
    /// </summary>
    public class AvatarDescription
    {
    }
}

/*
 * Menu section for the extras screen. Four buttons are wired to handlers that set
 * Engine.Game.NextGameSectionId to the how-to-play, high scores, credits or other games section.
 * Cancelling on the button group or on the layout, and the back button handler, all return to the
 * main menu. Each MainLoop pass marks every signed-in gamer's presence as browsing the main menu
 * before running the base loop.
 */
using Barrage.GUI;
using Microsoft.Xna.Framework;
using Barrage.GUI.Controls;
using Barrage.GameUtils.Game;
using Microsoft.Xna.Framework.GamerServices;
using Barrage;
using Barrage.Global;
using GroupControls = Barrage.GUI.Controls.GroupControls;

namespace AvatarBump.Sections
{
    class ExtrasSection : BGSection
    {
        public override int Id { get { return ExtendedGameState.Extras; } }

        public const string HowToPlayButton = "MainMenuGroup/HowToPlay";
        public const string HighScoresButton = "MainMenuGroup/HighScores";
        public const string CreditsButton = "MainMenuGroup/Credits";
        public const string OtherGamesButton = "MainMenuGroup/OtherGames";
        public const string AwardsButton = "MainMenuGroup/Awards";

        public ExtrasSection()
            : base("Extras")
        {
            RegisterButtonEvent(HowToPlayButton, HowToPlayButtonClick);
            RegisterButtonEvent(HighScoresButton, HighScoresButtonClick);
            RegisterButtonEvent(CreditsButton, CreditsButtonClick);
            RegisterButtonEvent(OtherGamesButton, OtherGamesButtonClick);

            // Cancelling on the button group and cancelling on the whole layout both lead back to
            // the main menu, and both handlers return true afterward.
            RegisterGroupCancelEvent("MainMenuGroup", GroupCancel);

            Layout.OnCancel += LayoutCancel;

        }

        public bool LayoutCancel(Barrage.GUI.Layout layout, PlayerIndex whoPressed)
        {
            Back();
            return true;
        }

        public bool GroupCancel(Group group, PlayerIndex whoPressed)
        {
            Back();
            return true;
        }

        /// <summary>
        /// Back button's click event.
        /// </summary>
        public void BackButtonClick(GroupControls.Button button, PlayerIndex whoPressed)
        {
            Back();
        }

        private void Back()
        {
            Engine.Game.GoToMainMenu();
        }

        /// <summary>
        /// Click event of the game's library.
        /// </summary>
        public void OtherGamesButtonClick(GroupControls.Button button, PlayerIndex whoPressed)
        {
            // Only records the next section id on the game; these handlers do not switch sections
            // themselves.
            Engine.Game.NextGameSectionId = ExtendedGameState.OtherGames;
        }

        /// <summary>
        /// Click event of the game's highscores.
        /// </summary>
        public void HighScoresButtonClick(GroupControls.Button button, PlayerIndex whoPressed)
        {
            Engine.Game.NextGameSectionId = ExtendedGameState.HighScores;
        }

        public void HowToPlayButtonClick(GroupControls.Button button, PlayerIndex whoPressed)
        {
            Engine.Game.NextGameSectionId = ExtendedGameState.HowToPlay;
        }

        public void CreditsButtonClick(GroupControls.Button button, PlayerIndex whoPressed)
        {
            Engine.Game.NextGameSectionId = ExtendedGameState.Credits;
        }

        /// <summary>
        /// This is a mandatory method of ALL sections. This allows the
        /// section to perform any logic that is ready to perform.
        /// </summary>
        public override void MainLoop()
        {
            // Runs on every pass, so gamers who sign in while this menu is open get the presence
            // too.
            foreach (SignedInGamer player in Gamer.SignedInGamers)
            {
                player.Presence.PresenceMode =
                    GamerPresenceMode.BrowsingMainMenu;
            }

            base.MainLoop();
        }
    }
}

/*
 * Runs the high scores screen. It links the layout's page selector to its HighScores control, so
 * each one follows the other. Cancel, at layout or group level, returns to the extras section.
 * Each loop it shows the first-time warning while the config flag says it has not been shown, and
 * it sets every signed-in gamer's presence to viewing leaderboards. X jumps the table to the first
 * result, and Y notifies scores, for the player who pressed.
 */
using Barrage.GameUtils.Sections;
using AvatarBump.Scenes;
using Barrage.GUI.Controls.GroupControls;
using Barrage.GUI;
using AvatarBump.Template.Controls;
using Barrage.GUI.Controls;
using Barrage.Global;
using Barrage;
using AvatarBump.Config;
using Microsoft.Xna.Framework;
using Barrage.Input;
using Microsoft.Xna.Framework.GamerServices;
using Barrage.Language;

namespace AvatarBump.Sections
{
    class HighScoresSection : BGSection
    {
        private const string MainGroup = "MainGroup";
        /// <summary>
        /// Control paths are relative to the layout; both controls sit inside MainGroup.
        /// </summary>
        private const string HighScores = MainGroup + "/HighScores";
        private const string PageSelector = MainGroup + "/Page";
        public override int Id
        {
            get
            {
                return ExtendedGameState.HighScores;
            }
        }

        public HighScoresSection() : base("HighScores")
        {
            // Cancel is handled both by the layout and by the main group, and both lead to GoBack.
            Layout.OnCancel += new LayoutInteractionHandler(OnCancel);
            RegisterGroupCancelEvent(MainGroup, OnCancel);
            FillPages(true);
        }

        private void ShowWarning()
        {
            Layout.ShowMessage(LanguageExtender.Translate("HIGH_SCORES"), LanguageExtender.Translate("HIGH_SCORES_WARNING"));
            GameConfig.HighScoresWarningIsShown();
        }

        /// <summary>
        /// Rebuilds the page selector options from the score table's page count, and selects its
        /// current page. It leaves quietly if either control is missing from the layout.
        /// </summary>
        private void FillPages(bool firstTime)
        {
            Selector ctrlPages = Layout.GetControl(PageSelector) as Selector;
            if (ctrlPages == null)
                return;

            HighScores scores = Layout.GetControl(HighScores) as HighScores;
            if (scores == null)
                return;

            // Handlers are attached only on the first fill; OnScoresChange calls back in with
            // false so they are not added twice.
            if (firstTime)
            {
                ctrlPages.OnChange += OnPageChange;
                scores.OnChange += OnScoresChange;
            }

            ctrlPages.Options.Clear();
            // Option 0 is always added, even when PageCount is 0. Example: with 3 pages, the
            // options are "1 / 3", "2 / 3" and "3 / 3", with values 0 to 2.
            ctrlPages.addOption(0, string.Format("1 / {0}", GameMath.IntToString(scores.PageCount)));
            
            for (int i = 1; i < scores.PageCount; i++)
            {
                ctrlPages.addOption(i, string.Format("{0} / {1}", GameMath.IntToString(i + 1), GameMath.IntToString(scores.PageCount)));
            }

            ctrlPages.CurrentOption = scores.CurrentPage;
        }

        /// <summary>
        /// When the table's content changes, the page count may differ, so the selector is rebuilt.
        /// </summary>
        private void OnScoresChange(Selector selectorChanged, int selection, string value)
        {
            FillPages(false);
        }

        private void OnPageChange(Selector selectorChanged, int selection, string value)
        {
            HighScores scores = Layout.GetControl(HighScores) as HighScores;
            if (scores == null)
                return;

            // The selector's option value equals the zero-based page index, so it can be passed
            // straight through.
            scores.CurrentPage = selection;
        }

        private bool OnCancel(Group g, PlayerIndex whoPressed)
        {
            GoBack();
            return true;
        }

        private bool OnCancel(Layout layout, PlayerIndex whoPressed)
        {
            GoBack();
            return true;
        }

        private void GoBack()
        {
            Engine.Game.NextGameSection = new ExtrasSection();
        }

        public override void MainLoop()
        {
            if (!GameConfig.HighScoresWarningShown)
                ShowWarning();

            foreach (SignedInGamer s in SignedInGamer.SignedInGamers)
            {
                s.Presence.PresenceMode = GamerPresenceMode.ViewingLeaderboards;
            }
            
            // Starts as player one and is passed by reference, so the button checks can report
            // which player pressed.
            PlayerIndex ActivePlayer = PlayerIndex.One;
            // The Y check below reuses the same variable after this call.
            if (Controls.ButtonX(ref ActivePlayer))
            {
                HighScores scores = Layout.GetControl(HighScores) as HighScores;
                if (scores != null)
                {
                    scores.goToFirstResult(ActivePlayer);
                }
            }

            if (Controls.ButtonY(ref ActivePlayer))
            {
                HighScores scores = Layout.GetControl(HighScores) as HighScores;
                if (scores != null)
                {
                    scores.NotifyScores(ActivePlayer);
                }
            }
            
            base.MainLoop();
        }

        public override void Dispose()
        {
            base.Dispose();
        }
    }
}

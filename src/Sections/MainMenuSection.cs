/*
 * Main menu that sends each button to a game mode or screen. The constructor clears control
 * indices, registers handlers for seven buttons and for cancel, and shows the trial message once
 * per run. Solo builds its config, starts the game and goes to loading. Coop and Versus set a
 * config and open player selection for whoever pressed. Exit and cancel both ask for confirmation,
 * and Yes ends the game. MainLoop updates presence, sends scores when Y is pressed, and removes
 * the unlock button after the trial ends.
 */
using Barrage.GUI;
using Barrage.GUI.Controls;
using AvatarBump.Template.Controls;
using System;
using Barrage.Language;
using Barrage.GUI.Controls.Format;
using Microsoft.Xna.Framework;
using Barrage.Global;
using Barrage.GUI.Controls.GroupControls;
using AvatarBump.Config;
using Microsoft.Xna.Framework.GamerServices;
using Barrage.Input;
using Barrage.GameUtils.Language;
using Barrage.GameUtils.Game;

namespace AvatarBump.Sections
{
    class MainMenuSection : BGSection
    {
        public override int Id { get { return (int)Barrage.GameState.MainMenu; } }

        /// <summary>
        /// Static, so the trial message appears once for all menu instances, not each time the menu
        /// is rebuilt.
        /// </summary>
        static bool shownTrialMessage;

        const string SoloButton = "MainMenuGroup/Solo";
        const string CoopButton = "MainMenuGroup/Coop";
        const string VersusButton = "MainMenuGroup/Versus";
        const string SettingsButton = "MainMenuGroup/Settings";
        const string ExtrasButton = "MainMenuGroup/Extras";
        const string UnlockButton = "MainMenuGroup/Unlock";
        const string ExitButton = "MainMenuGroup/Exit";

        long startTime;

        public MainMenuSection()
            : base("MainMenu")
        {
            // No controller is bound at first; Solo, Settings and Extras bind the controller that
            // pressed.
            Controls.ClearIndices();

            RegisterButtonEvent(ExitButton, ExitButtonClick);
            RegisterButtonEvent(SoloButton, SoloButtonClick);
            RegisterButtonEvent(CoopButton, CoopButtonClick);
            RegisterButtonEvent(VersusButton, VersusButtonClick);
            RegisterButtonEvent(SettingsButton, SettingsButtonClick);
            RegisterButtonEvent(ExtrasButton, ExtrasButtonClick);
            RegisterButtonEvent(UnlockButton, PurchaseButtonClick);
            Layout.OnCancel += OnCancel;
            startTime = Timer.DefaultTimer.TotalTime;

            if (Guide.IsTrialMode && !shownTrialMessage)
            {
                Layout.ShowMessage(
                    LanguageExtender.Translate("TRIAL_MODE_TITLE"),
                    String.Format(LanguageExtender.Translate("TRIAL_MODE_INFO_{0}"), 5));
                shownTrialMessage = true;
            }
        }

        public override void InitSection()
        {
            // Clears game manager state on entering the menu, before any button sets a new config.
            Logic.Mode.GameManager.Clear();
            
            base.InitSection();
        }

        private bool OnCancel(Layout layout, Microsoft.Xna.Framework.PlayerIndex whoPressed)
        {
            PromptExit(whoPressed);
            // The cancel opens the same exit prompt as the Exit button and reports true.
            return true;
        }

        private void ExitButtonClick(Button button, Microsoft.Xna.Framework.PlayerIndex whoPressed)
        {
            PromptExit(whoPressed);
        }


        void PromptExit(PlayerIndex whoPressed)
        {
            Layout.ShowDialog(LanguageManager.Texts["EXIT"],
                 LanguageManager.Texts["EXIT_PROMPT"], DialogOptions.Yes, OnExitDialog);
        }

        private void SettingsButtonClick(Button button, Microsoft.Xna.Framework.PlayerIndex whoPressed)
        {
            Controls.SetIndex(whoPressed);
            Engine.Game.NextGameSectionId = ExtendedGameState.Settings;
        }

        private void ExtrasButtonClick(Button button, Microsoft.Xna.Framework.PlayerIndex whoPressed)
        {
            Controls.SetIndex(whoPressed);
            Engine.Game.NextGameSectionId = ExtendedGameState.Extras;
        }


        void OnExitDialog(DialogResult result, PlayerIndex whoPressed)
        {
            // Only Yes ends the game; any other result leaves the menu open.
            if (result == DialogResult.Yes)
                Barrage.Global.Engine.Game.FinishGame();
        }

        private void SoloButtonClick(Button button, Microsoft.Xna.Framework.PlayerIndex whoPressed)
        {
            Logic.Mode.GameConfig config = new Logic.Mode.Arcade.Solo.SoloGameConfig(whoPressed);
            // Solo sets the config and calls StartGame before switching to the loading section,
            // with no player selection step.
            Logic.Mode.GameManager.SetConfig(config);
            Controls.SetIndex(whoPressed);
            Logic.Mode.GameManager.StartGame();
            Engine.Game.NextGameSectionId = ExtendedGameState.Loading;
        }

        private void CoopButtonClick(Button button, Microsoft.Xna.Framework.PlayerIndex whoPressed)
        {
            Logic.Mode.GameConfig config = new Logic.Mode.Arcade.Coop.CoopGameConfig();
            Logic.Mode.GameManager.SetConfig(config);
            // Coop and Versus only set the config here; the presser is passed on to
            // PlayerSelectSection.
            Engine.Game.NextGameSection = new PlayerSelectSection(whoPressed);
        }

        private void VersusButtonClick(Button button, Microsoft.Xna.Framework.PlayerIndex whoPressed)
        {
            Logic.Mode.GameConfig config = new Logic.Mode.Versus.VersusGameConfig();
            Logic.Mode.GameManager.SetConfig(config);
            Engine.Game.NextGameSection = new PlayerSelectSection(whoPressed);
        }

        /// <summary>
        /// Set once the unlock button has been handled, so the check below runs at most once after
        /// the trial ends.
        /// </summary>
        bool purchaseButtonRemoved;

        // Check if unlock button should be removed
        void CheckPurchaseButton()
        {
            if (!Guide.IsTrialMode && !purchaseButtonRemoved)
            {
                // The control is looked up first and removed only if present; its handler is
                // unregistered before removal.
                if (Layout.GetControl(UnlockButton) != null)
                {
                    UnRegisterButtonEvent(UnlockButton, PurchaseButtonClick);
                    Layout.Remove(UnlockButton);
                }

                purchaseButtonRemoved = true;
            }
        }

        public void PurchaseButtonClick(Button button, PlayerIndex whoPressed)
        {
            Barrage.GameUtils.Game.GameUtils.TryBuy(whoPressed, Layout);
        }

        protected override void initScenes()
        {
            base.initScenes();
        }

        protected override void initRenderProcesses()
        {
            base.initRenderProcesses();
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        public override void MainLoop()
        {
            foreach (var item in Gamer.SignedInGamers)
            {
                item.Presence.PresenceMode = GamerPresenceMode.AtMainMenu;
            }

            // The ref argument receives whoever pressed Y; PlayerIndex.One is only the starting
            // value.
            PlayerIndex pressed = PlayerIndex.One;

            if (Controls.ButtonY(ref pressed))
            {
                Scores.GameP2PScoreManager.Instance.NotifyScores(pressed);
            }

            // Checked every frame, because the trial state can change while the menu is open, for
            // example after a purchase.
            CheckPurchaseButton();

            base.MainLoop();
        }
    }
}

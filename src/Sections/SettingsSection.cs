/*
 * Runs the settings menu. It fills the audio, music and vibration selectors of the Settings layout
 * and applies changes to the audio engine and saved config. Volume changes take effect
 * immediately, while the vibration choice is stored only when leaving. Layout cancel, group cancel
 * and pressing a selector all lead to GoBack. GoBack copies the vibration choice to Gamepad, saves
 * the config and switches to the main menu. MainLoop keeps each signed-in gamer's presence marked
 * as configuring settings.
 */
using Barrage.GUI;
using Barrage.Global;
using Barrage.GUI.Controls;
using Barrage.GUI.Controls.GroupControls;
using Microsoft.Xna.Framework.Media;
using Barrage.GUI.Controls.InteractionControls;
using Microsoft.Xna.Framework;
using Barrage.Language;
using Microsoft.Xna.Framework.GamerServices;
using Barrage.Input;

namespace AvatarBump.Sections
{
    class SettingsSection:BGSection
    {
        private const string MainGroup = "MainMenuGroup";
        /// <summary>
        /// Control paths inside the layout; the selectors sit under the main group.
        /// </summary>
        private const string AudioVolumeSelector = "MainMenuGroup/Audio";
        private const string MusicVolumeSelector = "MainMenuGroup/Music";
        private const string VibrationSelector = "MainMenuGroup/Vibration";

        #region ID
        public override int Id
        {
            get { return ExtendedGameState.Settings; }
        }
        #endregion

        public SettingsSection()
            : base("Settings")
        {
            FillVolumes();
            FillVibration();
            Layout.OnCancel += OnCancel;
            RegisterGroupCancelEvent(MainGroup, OnCancel);
        }

        private void FillVibration()
        {
            Selector vibration = Layout.GetControl(VibrationSelector) as Selector;
            vibration.OnInteraction += OnCancel;
            vibration.OnChange += OnVibrationChange;
            vibration.addOption(0, LanguageManager.Texts["OFF"]);
            vibration.addOption(1, LanguageManager.Texts["ON"]);
            // Option 0 means off and 1 means on. The starting option mirrors the saved config.
            vibration.CurrentOption = Config.GameConfig.VibrationEnabled ? 1 : 0;
        }

        private void OnVibrationChange(Selector selectorChanged, int selection, string value)
        {
            // A short test rumble plays only when switching on with exactly one active player, and
            // only on that player's pad.
            if (selection == 1 && Controls.PlayerIndices.Count == 1)
                Gamepad.Instance(Controls.PlayerIndices[0]).vibrateFor(0.4f, 0.4f, 333);
        }

        private void FillVolumes()
        {
            Selector audioVol = Layout.GetControl(AudioVolumeSelector) as Selector;
            audioVol.OnInteraction += OnCancel;
            if (audioVol == null) return;
            Selector musicVol = Layout.GetControl(MusicVolumeSelector) as Selector;
            musicVol.OnInteraction += OnCancel;
            
            if (musicVol == null) return;
            // Eleven options, 0 to 10, shown as 0% to 100% in steps of 10.
            for (int i = 0; i <= 10; i++)
            {
                audioVol.addOption(i, (i*10).ToString() + "%");
                musicVol.addOption(i, (i * 10).ToString() + "%");
            }
            // Truncation maps volume to option: 0.75 becomes option 7.
            audioVol.CurrentOption = (int)(Barrage.Audio.SoundVolume * 10.0f);
            musicVol.CurrentOption = (int)(Barrage.Audio.MusicVolume * 10.0f);

            audioVol.OnChange += SetAudioVolume;
            musicVol.OnChange += SetMusicVolume;
        }

		/// <summary>
		/// Pressing a selector leaves the screen just as a cancel does.
		/// </summary>
		private void OnCancel(Button buttonPressed, PlayerIndex whoPressed)
		{
			GoBack ();
		}

        private void SetAudioVolume(Selector selectorChanged, int selection, string value)
        {
            // Option 7 sets the volume to 0.7.
            Barrage.Audio.SoundVolume = selection * 0.1f;
        }

        private void SetMusicVolume(Selector selectorChanged, int selection, string value)
        {
            Barrage.Audio.MusicVolume = selection * 0.1f;
            // The media player volume is only touched when the game controls playback.
            if (MediaPlayer.GameHasControl)
                MediaPlayer.Volume = Barrage.Audio.MusicVolume;
        }

        /// <summary>
        /// Group cancel leaves the screen and returns true.
        /// </summary>
        private bool OnCancel(Group g, PlayerIndex whoPressed)
        {
			GoBack ();
            return true;
        }

        /// <summary>
        /// Layout cancel behaves the same as group cancel.
        /// </summary>
        private bool OnCancel(Layout layout, PlayerIndex whoPressed)
        {
			GoBack ();
            return true;
        }

		void GoBack()
		{
			Selector vibration = Layout.GetControl (VibrationSelector) as Selector;
			// Vibration is taken from the selector here, so its change handler only plays a
			// preview rumble.
			Gamepad.VibrationEnabled = vibration.CurrentOption == 1;

            Config.GameConfig.SaveConfig();

			Engine.Game.NextGameSection = new MainMenuSection ();
		}

        public override void MainLoop()
        {
            // Set on every loop for each signed-in gamer.
            foreach (SignedInGamer gamer in Gamer.SignedInGamers)
                gamer.Presence.PresenceMode = Microsoft.Xna.Framework.GamerServices.GamerPresenceMode.ConfiguringSettings;
            base.MainLoop();
        }
    }
}

/*
 * Menu screen for setting up a versus match. The constructor fills the playlist, round-duration
 * and round-count selectors and preselects the saved versus options. In trial mode it offers a
 * single fixed duration and round count and shows a notice. Begin copies the selections into the
 * current VersusGameConfig, saves them as the new defaults, starts the game and moves to loading.
 * Cancelling returns to player select for the player who pressed.
 */
using Barrage;
using Barrage.Global;
using Barrage.GUI;
using Barrage.Input;
using Barrage.Items;
using Barrage.Global.Vertex;
using Barrage.Content;
using Barrage.GUI.Controls;
using Barrage.GUI.Controls.GroupControls;
using Barrage.Language;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Barrage.Scores;
using Barrage.Render;
using Barrage.Render.MultiScene;
using Microsoft.Xna.Framework.GamerServices;
using AvatarBump.Config;
using AvatarBump.Logic;
using AvatarBump.Scores;
using AvatarBump.Logic.Mode;
using AvatarBump.Logic.Mode.Versus;

namespace AvatarBump.Sections
{
    class ConfigureVersusSection : BGSection
    {
        /// <summary>
        /// Control paths within the layout. All of them sit under the "MainMenuGroup" group, which
        /// is also the group whose cancel event is handled.
        /// </summary>
        const string
                ConfigureVersusGroup = "MainMenuGroup",
                PlayListSelector = "MainMenuGroup/Playlist",
                RoundDurationSelector = "MainMenuGroup/RoundDuration",
                RoundNumberSelector = "MainMenuGroup/RoundNumber",

                BeginButton = "MainMenuGroup/Begin"
                ;

        public override int Id
        {
            get { return ExtendedGameState.ConfigureVersus; }
        }

        public ConfigureVersusSection() : 
            base("ConfigureVersus")
        {
            RegisterButtonEvent(BeginButton, BeginButtonClick);
            // Cancel is handled both at layout level and at group level, and both routes end in
            // GoBack.
            Layout.OnCancel += new LayoutInteractionHandler(OnCancel);
            RegisterGroupCancelEvent(ConfigureVersusGroup, OnCancel);

            Selector playList = Layout.GetControl(PlayListSelector) as Selector;

            // Option keys are playlist indices, so the saved playlist value is an index into
            // PlayListManager.PlayLists.
            for (int it = 0; it < PlayListManager.PlayLists.Count; it++)
            {
                PlayList current = PlayListManager.PlayLists[it];
                playList.addOption(it, current.Name);
            }

            playList.CurrentOption = Config.GameConfig.VersusOptions.playlist;


            Selector roundDuration = Layout.GetControl(RoundDurationSelector) as Selector;

            if (!Guide.IsTrialMode)
            {
                // Durations are in milliseconds, stepped from RoundDuration_Min to
                // RoundDuration_Max. Each label is minutes:seconds, so 90000 gives "1:30".
                for (int it = GameGlobals.RoundDuration_Min; it <= GameGlobals.RoundDuration_Max; it += GameGlobals.RoundDuration_Interval)
                {
                    roundDuration.addOption(it, GameMath.IntToString(it / (1000 * 60))
                        + ":" + GameMath.IntToString((it / 1000) % 60, "00"));
                }
                roundDuration.CurrentOption = Config.GameConfig.VersusOptions.roundDuration;
            }
            else
            {
                // Trial mode offers only the minimum duration and selects it, ignoring the saved
                // value.
                int value = GameGlobals.RoundDuration_Min;
                roundDuration.addOption(value, GameMath.IntToString(value / (1000 * 60))
                        + ":" + GameMath.IntToString((value / 1000) % 60, "00"));
                roundDuration.CurrentOption = value;
            }

            
            Selector roundNumber = Layout.GetControl(RoundNumberSelector) as Selector;
            if (!Guide.IsTrialMode)
            {
                // The full version offers 1 to 20 rounds. Trial mode fixes the count at 3.
                for (int it = 1; it <= 20; it++)
                {
                    roundNumber.addOption(it, GameMath.IntToString(it));
                }
                roundNumber.CurrentOption = Config.GameConfig.VersusOptions.roundNumber;
            }
            else
            {
                roundNumber.addOption(3, GameMath.IntToString(3));
                roundNumber.CurrentOption = 3;
            }


            if (Guide.IsTrialMode)
            {
                Layout.ShowMessage(LanguageManager.Texts["TRIAL_MODE"],
                    LanguageManager.Texts["TRIAL_MODE_VERSUS_LIMITATIONS"]);
            }
        }

        void GoBack(PlayerIndex whoPressed)
        {
            Engine.Game.NextGameSection = new PlayerSelectSection(whoPressed);
        }

        bool OnCancel(Group g, PlayerIndex whoPressed)
        {
            GoBack(whoPressed);
            return true;
        }

        bool OnCancel(Barrage.GUI.Layout layout, Microsoft.Xna.Framework.PlayerIndex whoPressed)
        {
            GoBack(whoPressed);
            return true;
        }

        /// <summary>
        /// Reads the three selectors into the current config, which must be a VersusGameConfig. The
        /// keys become the playlist index, the duration in milliseconds and the round count.
        /// </summary>
        void BeginButtonClick(Button button, PlayerIndex whoPressed)
        {
            Selector playList = Layout.GetControl(PlayListSelector) as Selector;
            VersusGameConfig vgc = GameManager.CurrentConfig as VersusGameConfig;
            vgc.PlayList = (uint)playList.CurrentOption;

            Selector roundDuration = Layout.GetControl(RoundDurationSelector) as Selector;
            vgc.RoundDuration = roundDuration.CurrentOption;

            Selector roundNumber = Layout.GetControl(RoundNumberSelector) as Selector;
            vgc.RoundCount = (uint)roundNumber.CurrentOption;


            // The choices are also stored as the next defaults and written out. In trial mode this
            // stores the fixed trial values.
            Config.GameConfig.VersusOptions = new Sections.VersusOptions(playList.CurrentOption, roundDuration.CurrentOption, roundNumber.CurrentOption);
            Config.GameConfig.SaveConfig();

            // The game is started before the switch to the loading section.
            GameManager.StartGame();
            Engine.Game.NextGameSectionId = ExtendedGameState.Loading;
        }
    }
}

/*
 * Loading screen that runs a StageLoader and hands control to the section it produces. The
 * constructor sets NeedsUserConfirm to false and wires the loader's finish, interaction and error
 * events, and initScenes starts the load. On interaction the jukebox starts and the loaded section
 * becomes the next section. A load error returns to the main menu.
 */
using System;
using AvatarBump.Template;
using AvatarBump.Template.Controls;
using Barrage.GUI;
using Barrage.Language;
using Barrage.GameUtils.Template.Controls;
using Barrage.Global;

namespace AvatarBump.Sections
{
    class LoadingSection : BGSection
    {
        StageLoader loader;
        /// <summary>
        /// Set once the loaded section has been handed to the game; Dispose uses it to decide who
        /// must dispose that section.
        /// </summary>
        bool accepted;
        public LoadingSection()
            : base(new Layout(LanguageManager.Texts["LOADING_TITLE"], ExtendedGameTemplate.Template))
        {
            loader = new StageLoader(Layout);
            loader.NeedsUserConfirm = false;
            loader.LoadFinished += OnFinishLoad;
            loader.OnInteraction += OnInteraction;
            loader.LoadError += OnLoadError;

            Layout.AddControl(loader);
        }

        public override int Id { get { return ExtendedGameState.Loading; } }

        private void OnInteraction()
        {
            accepted = true;
            Barrage.GameUtils.Audio.Jukebox.Instance.Start();
            Engine.Game.NextGameSection = loader.LoadedSection;
        }

        private void OnLoadError()
        {
            Barrage.Global.Engine.Game.GoToMainMenu();
        }

        private void OnFinishLoad()
        {
            Layout.Title = LanguageExtender.Translate("LOAD_COMPLETE_TITLE");
            // The gamepads of the configured players vibrate only when the loader asks for
            // confirmation and vibration is enabled in the config.
            if (loader.NeedsUserConfirm)
            {
                if (Config.GameConfig.VibrationEnabled)
                {
                    foreach (var c in Logic.Mode.GameManager.CurrentConfig.PlayerIndices)
                    {
                        Barrage.Input.Gamepad.Instance(c).vibrateFor(0.4f, 0.4f, 333);
                    }
                }
            }
                
        }

        protected override void initScenes()
        {
            loader.startLoading();
            base.initScenes();
        }

        public override void MainLoop()
        {
            // Presence is set again every frame for each signed-in gamer.
            foreach (var item in Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers)
            {
                item.Presence.PresenceMode = Microsoft.Xna.Framework.GamerServices.GamerPresenceMode.LoadingStage;
            }
            base.MainLoop();
        }

        public override void Dispose()
        {
            // If the player never accepted, the loaded section was never handed over, so it is
            // disposed here, and any exception from that is ignored.
            if (!accepted)
            {
                try
                {
                    if (loader.LoadedSection != null)
                        loader.LoadedSection.Dispose();
                }
                catch (Exception) { }
            }
            base.Dispose();
        }
    }
}

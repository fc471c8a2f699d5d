/*
 * Runs a live match. It owns the 3D stage scene, the HUD, the pause menu layout and the shared
 * awards overlay, builds the render chain that draws them, and each frame drives game logic,
 * pausing and rich presence. InitScenes must be called before InitRenderProcesses, because the
 * render setup reads scene, HUDScene and layoutScene. A pause comes from a disconnected pad, a
 * Start press or the Guide opening; a Guide-caused pause resumes by itself once the Guide closes.
 * When the stage finishes, the HUD shows results, and the chosen action plus the game mode pick
 * the next section.
 */
#region Using

using System;
using System.Collections.Generic;

using Barrage;
using Barrage.Objects;
using Barrage.Meshes.Primitives;
using Barrage.Particles;
using Barrage.Emission;
using Barrage.Meshes.Primitives.Strips;
using Barrage.Input;
using Barrage.Meshes.Model3D;
using Barrage.Timer;
using Barrage.Elements.Cameras;
using Barrage.Meshes.Primitives3D;
using Barrage.Elements.Lights;
using Barrage.Meshes;
using Barrage.Textures;
using Barrage.Elements.Meshes;
using Barrage.Render;
using Barrage.Meshes.Text;
using Barrage.Meshes.Text.Effects;
using Barrage.Motions;
using Barrage.Global;
using Barrage.Animations;
using Barrage.Audios;
using Barrage.Globalization;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Barrage.GUI;
using Barrage.Language;
using Barrage.GUI.Primitives;
using Microsoft.Xna.Framework.Audio;
using Barrage.Audios.Cues;
using Barrage.Scenes;
using Barrage.GameUtils.Awards;

using AvatarBump.Logic;
using AvatarBump.Scenes;
using ABM = AvatarBump.Logic.Mode;
using Barrage.GUI.Controls;
using Barrage.GUI.Controls.GroupControls;
using Barrage.GameUtils.Game;
using Barrage.Render.Processes;
using Barrage.GameUtils.Render;

using Barrage.GameUtils.Audio;


#endregion

namespace AvatarBump.Sections
{
    class StageSection : GameSection
    {
        #region Constructor

        /// <summary>
        /// 3D stage scene; it also supplies the inverted camera for the reflection pass and the
        /// tint for the final pass.
        /// </summary>
        StageScene scene;
        HUDScene HUDScene;
        /// <summary>
        /// Shows pauseLayout; it is enabled only while the stage is paused.
        /// </summary>
        Scene layoutScene;
        Stage stage;
        Layout pauseLayout;
        /// <summary>
        /// Trial purchase entry in the pause menu; it is unhooked and removed once the game is no
        /// longer in trial mode.
        /// </summary>
        const string UnlockButton = "MainMenuGroup/Unlock";
        /// <summary>
        /// Last post-process pass; it combines the bloom output with the stage and takes the
        /// background tint.
        /// </summary>
        ANFinalPass finalPP;
        RenderPass2D reflectionPass;

        /// <summary>
        /// Makes the trial-mode removal happen at most once, even if the button lookup found
        /// nothing.
        /// </summary>
        bool purchaseButtonRemoved = false;
        /// <summary>
        /// True when the Guide overlay caused the pause; MainLoop then resumes on its own when the
        /// Guide closes, instead of running the pause menu.
        /// </summary>
        bool guideCausedPause = false;
        /// <summary>
        /// Timer value when the stage was first seen in the Created state; 0 means not yet
        /// recorded.
        /// </summary>
        long startTimer = 0;

        public StageSection(Stage stage)
        {
            #region Events

            // Removed again in Dispose, as long as a current game still exists there.
            ABM.GameManager.CurrentGame.OnStageFinished += OnStageFinished;

            #endregion

            this.stage = stage;

            #region Pause Layout

            // Cancel on the menu group, cancel on the layout, and the Resume button all lead to
            // Resume; Exit leads to ForceExit.
            pauseLayout = Layout.Load("Pause");

            ((Group)pauseLayout.GetControl("MainMenuGroup")).OnCancel += OnResume;

            ((Button)pauseLayout.GetControl(UnlockButton)).OnInteraction += PurchaseButtonClick;
            ((Button)pauseLayout.GetControl("MainMenuGroup/Resume")).OnInteraction += OnResume;
            ((Button)pauseLayout.GetControl("MainMenuGroup/Exit")).OnInteraction += OnExit;
            pauseLayout.OnCancel += OnResume;

            #endregion
        }

        /// <summary>
        /// Three Resume overloads exist only to match the group, layout and button event
        /// signatures.
        /// </summary>
        bool OnResume(Group group, PlayerIndex whoPressed)
        {
            Resume();

            return true;
        }
        void Resume()
        {
            // Undoes the forced player index set when a Start press paused the game, then unpauses
            // the stage.
            Controls.ClearForcedPlayerIndex();
            stage.Resume();
        }
        bool OnResume(Layout layout, PlayerIndex whoPressed)
        {
            Resume();
            return true;
        }
        void OnResume(Button buttonPressed, PlayerIndex whoPressed)
        {
            Resume();
        }
        #endregion
        #region Init

        public override int Id
        {
            get
            {
                return ExtendedGameState.Playing;
            }
        }

        public override void InitSection()
        {
            base.InitSection();
        }

        /// <summary>
        /// Scenes are added in this order: stage, HUD, pause layout, awards. The overridden
        /// initScenes is empty, so the caller must invoke this before InitRenderProcesses.
        /// </summary>
        public void InitScenes()
        {
            scene = new StageScene(stage);
            AddScene(scene);

            HUDScene = new HUDScene(stage);
            HUDScene.OnFinishConfirm += OnFinishConfirm;
            AddScene(HUDScene);

            layoutScene = new LayoutScene(pauseLayout);
            AddScene(layoutScene);
            AddScene(AwardsScene.Instance);
        }

        /// <summary>
        /// Public entry to the protected render setup, so it can be called after InitScenes has
        /// created the scenes it needs.
        /// </summary>
        public void InitRenderProcesses()
        {
            initRenderProcesses();
        }

        /// <summary>
        /// Left empty; scene creation happens in InitScenes instead.
        /// </summary>
        protected override void initScenes()
        {
        }

        /// <summary>
        /// Builds the chain. The reflection pass draws the stage from the inverted camera into
        /// ReflectionRT. The shared antialias pass draws the stage, and bloom reads its output. A
        /// final process draws the HUD, pause layout and awards, running the reflection pass and
        /// ANFinalPass (fed by the bloom texture) as intermediate passes.
        /// </summary>
        protected override void initRenderProcesses()
        {
            reflectionPass = new RenderPass2D(false);
            reflectionPass.SetRenderTarget(AvatarBumpGame.ReflectionRT, false);
            reflectionPass.MustClearColor = true;
            reflectionPass.BackgroundColor = Color.Black;
            reflectionPass.MustClearDepth = true;
            reflectionPass.addSource(new SceneRenderData(scene, scene.InvertedCamera));
            // The scene keeps the reflection target's texture so stage rendering can sample what
            // the reflection pass drew.
            scene.Reflection = reflectionPass.RenderTarget.GetTexture();

            RenderPass2D antialias = AvatarBumpGame.AntialiasPass;
            // The antialias pass is a game-wide object, so its previous contents are cleared here,
            // and again in Dispose, before this stage's scene is added.
            antialias.Clear();
            antialias.MustClearColor = false;
            antialias.MustClearDepth = true;
            antialias.ZCull = true;
            antialias.addSource(scene);

            AddRenderProcess(new RenderProcess(antialias));

            BloomRenderProcess bloom = AvatarBumpGame.BloomProcess;
            bloom.BloomMultiplier = 1.5f;
            bloom.BloomThreshold = 0.75f;
            // Bloom reads the antialiased image, not the scene directly, so the two processes must
            // keep this order.
            bloom.SetSource(antialias.RenderTarget.GetTexture());
            AddRenderProcess(bloom);

            RenderProcess process = new RenderProcess();
            process.FinalRenderPass.MustClearColor = false;
            process.FinalRenderPass.MustClearDepth = false;
            process.FinalRenderPass.ZCull = false;
            process.addSource(HUDScene);
            process.addSource(layoutScene);
            process.addSource(AwardsScene.Instance);
            // The reflection pass has no process of its own; it runs only as an intermediate step
            // of this final process, added before finalPP.
            process.addIntermediatePass(reflectionPass);
            finalPP = new ANFinalPass(bloom.RenderTarget.GetTexture(), stage);
            finalPP.Color = scene.BackgroundData.TintColor;
            process.addIntermediatePass(finalPP);
            AddRenderProcess(process);
        }
        #endregion

        private void CheckPurchaseButton()
        {
            // Runs while paused. Once the game is bought, the handler is detached before the
            // control is removed, and the flag is set so the lookup never repeats.
            if (!Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode && !purchaseButtonRemoved)
            {
                Control control = pauseLayout.GetControl("MainMenuGroup/Unlock");

                Button button = control as Button;

                if (button != null)
                {
                    button.OnInteraction -= PurchaseButtonClick;

                    pauseLayout.Remove("MainMenuGroup/Unlock");
                }

                purchaseButtonRemoved = true;
            }
        }

        public void PurchaseButtonClick(Button button, PlayerIndex whoPressed)
        {
            // The player who pressed the button is passed on, so the purchase is tried for that
            // player.
            GameUtils.TryBuy(whoPressed, pauseLayout);
        }

        void OnExit(Button buttonPressed, PlayerIndex whoPressed)
        {
            ForceExit();
        }

        /// <summary>
        /// Clears any forced pad from a pause, ends the stage, then routes with Exit, which leads
        /// to the main menu in every handled mode.
        /// </summary>
        void ForceExit()
        {
            Barrage.Input.Controls.ClearForcedPlayerIndex();

            ABM.GameManager.CurrentGame.FinishStage();
            Finish(HUDScene.EFinishAction.Exit);
        }

        #region Events

        void OnFinishConfirm(HUDScene.EFinishAction action)
        {
            Finish(action);
        }

        /// <summary>
        /// Music stops only when finish data is given, but the results screen is shown in both
        /// cases.
        /// </summary>
        void OnStageFinished(ABM.GameData data)
        {
            if (data != null)
            {
                Jukebox.Instance.Stop();
            }
            HUDScene.ShowResults();
        }

        #endregion

        /// <summary>
        /// Arcade modes: Retry reloads through Loading, anything else returns to the main menu.
        /// Versus: Continue goes to VersusResults once the persistent data is Finished, otherwise
        /// to Loading for the next round; other actions go to the main menu. For example, Versus
        /// with Continue and Finished false goes to Loading. Modes not listed leave the next
        /// section unchanged.
        /// </summary>
        void Finish(HUDScene.EFinishAction action)
        {
            switch (ABM.GameManager.GameMode)
            {
                case ABM.GameMode.ArcadeSolo:
                case ABM.GameMode.ArcadeCoop:
                    switch (action)
                    {
                        case HUDScene.EFinishAction.Retry:
                            Engine.Game.NextGameSectionId = ExtendedGameState.Loading;
                            break;
                        default:
                            Engine.Game.NextGameSectionId = (int)GameState.MainMenu;
                            break;
                    }
                    break;
                case ABM.GameMode.Versus:
                    switch (action)
                    {
                        case HUDScene.EFinishAction.Continue:
                            ABM.Versus.VersusPersistentGameData data = (ABM.Versus.VersusPersistentGameData)ABM.GameManager.PersistentData;
                            if (data.Finished)
                            {
                                Engine.Game.NextGameSectionId = ExtendedGameState.VersusResults;
                            }
                            else
                            {
                                Engine.Game.NextGameSectionId = ExtendedGameState.Loading;
                            }
                            break;
                        default:
                            Engine.Game.NextGameSectionId = (int)GameState.MainMenu;
                            break;
                    }
                    break;
            }
        }

        #region Update

        public override void MainLoop()
        {
            foreach (SignedInGamer gamer in Gamer.SignedInGamers)
            {
                gamer.Presence.PresenceMode = GamerPresenceMode.Playing;

                switch (ABM.GameManager.GameMode)
                {
                    case ABM.GameMode.ArcadeSolo:
                    case ABM.GameMode.ArcadeCoop:
                        ABM.Arcade.ArcadeGameData arcadeData = (ABM.Arcade.ArcadeGameData)ABM.GameManager.CurrentGame;
                        // The score is cast to int for the presence value.
                        gamer.Presence.PresenceValue = (int)arcadeData.Score.Score;
                        break;
                    case ABM.GameMode.Versus:
                        ABM.Versus.VersusGameData versusData = (ABM.Versus.VersusGameData)ABM.GameManager.CurrentGame;
                        // In versus, each gamer's presence shows their own score, looked up by
                        // player index.
                        gamer.Presence.PresenceValue = (int)versusData.Scores.GetScore((uint)gamer.PlayerIndex);
                        break;
                }

            }


            ABM.GameManager.CurrentGame.Update();
            // The HUD is frozen while paused; the game logic update above still runs every frame.
            HUDScene.Enabled = !stage.IsPaused;

            if (stage.IsPaused)
            {
                CheckPurchaseButton();

                // Closing the Guide after a Guide-caused pause resumes directly; in that frame the
                // pause menu is not updated.
                if (guideCausedPause && !Guide.IsVisible)
                {
                    guideCausedPause = false;
                    Resume();

                }
                else
                {
                    pauseLayout.Update();
                }
            }
            else
            {
                // Every player pot is checked. A later check in the same pass can overwrite
                // guideCausedPause; for example, Start followed by a visible Guide leaves it true.
                foreach (Pot pot in this.stage.Pots)
                {
                    if (pot is PlayerPot)
                    {
                        PlayerPot playerPot = (PlayerPot)pot;
                        if (!Gamepad.Instance(playerPot.Owner).Connected)
                        {
                            guideCausedPause = false;
                            this.stage.Pause();
                        }

                        if (Barrage.Input.Controls.Start(playerPot.Owner))
                        {
                            guideCausedPause = false;
                            // The pausing player becomes the forced index, so that player drives
                            // the pause menu until Resume clears it.
                            Barrage.Input.Controls.SetForcedPlayerIndex(playerPot.Owner);
                            this.stage.Pause();
                        }

                        if (Guide.IsVisible)
                        {
                            guideCausedPause = true;
                            this.stage.Pause();
                        }
                    }
                }
            }

            // In the Created state, A starts the game only when more than 1000 timer units have
            // passed since the state was first seen, so a held or early press is ignored.
            switch (stage.StageState)
            {
                case StageState.Created:
                    if (startTimer == 0)
                    {
                        startTimer = Barrage.Global.Timer.DefaultTimer.CurrentTotalTime;
                    }
                    if (Barrage.Input.Controls.ButtonA() && Barrage.Global.Timer.DefaultTimer.TimeSince(startTimer) > 1000)
                    {
                        stage.StartGame();
                    }
                    break;
            }
            // Set after the pause handling, so a pause or resume made this frame shows up at once.
            layoutScene.Enabled = stage.IsPaused;
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Stops music and unsubscribes first, then disposes the stage scene and HUD before the
        /// game disposes its stage, and releases the shared antialias pass's sources.
        /// </summary>
        public override void Dispose()
        {
            Jukebox.Instance.Stop();

            if (ABM.GameManager.CurrentGame != null)
            {
                ABM.GameManager.CurrentGame.OnStageFinished -= OnStageFinished;
            }

            if (scene != null) scene.Dispose();
            scene = null;
            if (HUDScene != null) HUDScene.Dispose();

            if (ABM.GameManager.CurrentGame != null)
            {
                ABM.GameManager.CurrentGame.DisposeStage();
            }

            AvatarBumpGame.AntialiasPass.Clear();

            HUDScene = null;
            stage = null;

            base.Dispose();

            // The second collection reclaims objects whose finalizers ran during
            // WaitForPendingFinalizers.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
        }

        #endregion
    }
}

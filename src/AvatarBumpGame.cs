/*
 * Game root class. At startup it loads the config and polls the award and peer-to-peer score
 * managers once, and it keeps polling them on every main-loop pass except while the game is in its
 * exclusive in-play state. It registers the extended template and builds a section object for each
 * known section id. It tells the base which states allow sign-in and which count as menus, and it
 * preloads assets before the base preload runs. Four static properties create shared render
 * targets and passes on first access and return the same object afterwards. Awards are saved when
 * the game finishes.
 */
using Barrage;
using Barrage.Global;
using Barrage.ContentPipeline;
using Barrage.Content;
using Barrage.Render;
using Barrage.Sound;
using Barrage.Textures;
using Barrage.Meshes;
using Barrage.Effects;
using Barrage.Animations;
using Barrage.Sprites;
using Barrage.Language;
using Barrage.Background;
using Barrage.Elements;
using Barrage.BarrageNetwork.Session;
using Barrage.Elements.Cameras;
using Barrage.GameUtils.Meshes.Avatar;
using Barrage.Profiles.Storages;
using Barrage.GUI;
using Barrage.GUI.Controls;

namespace AvatarBump {
    class AvatarBumpGame : Barrage.GameUtils.Game.BaseGame {
        /// <summary>
        /// Passed as the only argument to the base class constructor below.
        /// </summary>
        public const string ContainerName = "AvatarBump";

        public AvatarBumpGame() : base(ContainerName) { }

        /// <summary>
        /// The config is loaded first, and only then are awards and scores polled once, so both
        /// managers already have their config when they first update.
        /// </summary>
        public override void LoadConfig() {
            //initialize config system
            Config.GameConfig.LoadConfig();

            Barrage.GameUtils.Awards.AwardManager.Instance.Update();
            Scores.GameP2PScoreManager.Instance.Update();
        }

        public override void MainLoop() {
            base.MainLoop();
            // The base loop always runs first; awards and scores are polled only outside
            // GameExclusive, so neither updates while that state is active.
            if (state != (int)GameState.GameExclusive) {
                Barrage.GameUtils.Awards.AwardManager.Instance.Update();
                Scores.GameP2PScoreManager.Instance.Update();
            }
        }

        public override void InitGame() {
            // The solver iteration count is set before base.InitGame runs rather than after it.
            Engine.Physics.Iterations = 4;

            base.InitGame();
        }

        protected override void LoadTemplate() {
            // Registers a new ExtendedGameTemplate instance under the key held by that class's
            // static Template member.
            TemplateManager.Templates.AddTemplate(Template.ExtendedGameTemplate.Template, new Template.ExtendedGameTemplate());
        }

        protected override bool IsSignInSafe(int state) {
            // Sign-in is reported unsafe only while an online game is starting or a game is being
            // searched for; every other state returns true.
            return state != (int)GameState.StartingOnlineGame && state != (int)GameState.LookingForGame;
        }

        protected override bool IsMenuState(int state) {
            // Every state counts as a menu except starting an online game, the exclusive in-play
            // state and recovering a game session.
            return state != (int)GameState.StartingOnlineGame && state != (int)GameState.GameExclusive && state != (int)GameState.RecoveringGameSession;
        }

        public override void FinishGame() {
            // Awards are saved before the base shutdown runs.
            Barrage.GameUtils.Awards.AwardManager.Instance.Save();
            base.FinishGame();
        }

        public override GameSection GetSection(int sectionId) {
            // A new section object is built on each call for the ids listed here; any id not
            // matched falls through to the base implementation.
            switch (sectionId) {
                case (int)GameState.MainMenu:
                    return new Sections.MainMenuSection();

                case ExtendedGameState.Loading:
                    return new Sections.LoadingSection();

                case ExtendedGameState.ConfigureVersus:
                    return new Sections.ConfigureVersusSection();

                case ExtendedGameState.Settings:
                    return new Sections.SettingsSection();

                case ExtendedGameState.HighScores:
                    return new Sections.HighScoresSection();

                case ExtendedGameState.Extras:
                    return new Sections.ExtrasSection();

                case ExtendedGameState.HowToPlay:
                    return new Sections.GameInstructionsSection();

                case ExtendedGameState.Credits:
                    return new Sections.CreditsSection();

                case ExtendedGameState.OtherGames:
                    return new Sections.OtherGamesSection();

                case ExtendedGameState.VersusResults:
                    return new Sections.VersusResultsSection();

                default: return base.GetSection(sectionId);
            }
        }

        protected override void PreloadThings() {
            // Pregenerates 10 avatar descriptions, then loads whole asset folders and single
            // models into the content manager, so later sections find them already loaded; the
            // base preload runs last.
            AvatarDescriptionManager.PregenerateDescriptions(10);

            // these assets are to be preloaded
            preloadAssetDir<Microsoft.Xna.Framework.Graphics.Texture>("Textures/GUI/");
            preloadAssetDir<XmlSource>("Layouts/");
            preloadAssetDir<Microsoft.Xna.Framework.Graphics.Texture>("Textures/");
            preloadAssetDir<Microsoft.Xna.Framework.Media.Song>("MenuMusic/");
            preloadAssetDir<Microsoft.Xna.Framework.Graphics.Texture>("Textures/GUI/BGAvatars/");
            preloadAssetDir<Microsoft.Xna.Framework.Graphics.Effect>("Shaders/");
            preloadAssetDir<Microsoft.Xna.Framework.Audio.SoundEffect>("Sounds/");
            Logic.PotManager.PreloadPots();
            Engine.ContentManager.Load<Microsoft.Xna.Framework.Graphics.Model>("Models/blobShadow");
            Engine.ContentManager.Load<Microsoft.Xna.Framework.Graphics.Model>("Models/Belt");
            Engine.ContentManager.Load<Microsoft.Xna.Framework.Graphics.Model>("Models/Seat");
            Engine.ContentManager.Load<Microsoft.Xna.Framework.Graphics.Model>("Models/ArcadeExtraLife/body");
            Engine.ContentManager.Load<Microsoft.Xna.Framework.Graphics.Model>("Models/Catcher/catcher");
            Engine.ContentManager.Load<Microsoft.Xna.Framework.Graphics.Model>("Models/Fox/fox");
            Engine.ContentManager.Load<Microsoft.Xna.Framework.Graphics.Model>("Models/PowerUps/PowerUp");

            preloadAssetDir<Microsoft.Xna.Framework.Graphics.Texture>("Textures/Credits/");
            preloadAssetDir<Microsoft.Xna.Framework.Graphics.Texture>("Textures/HowToPlay/");
            preloadAssetDir<Microsoft.Xna.Framework.Graphics.Texture>("Textures/HUD/");
            preloadAssetDir<Microsoft.Xna.Framework.Graphics.Texture>("Textures/OtherGames/");
            preloadAssetDir<Microsoft.Xna.Framework.Graphics.Texture>("Textures/Awards/");
            preloadAssetDir<Microsoft.Xna.Framework.Graphics.Texture>("Textures/PowerUpParticles/");
            preloadAssetDir<Microsoft.Xna.Framework.Graphics.Texture>("Models/PowerUps/Textures/");

            preloadAssetDir<AvatarColladaAnimation>("Animations/");
            preloadAssetDir<Microsoft.Xna.Framework.Media.Song>("Music/");
            base.PreloadThings();
        }

        /// <summary>
        /// Backing field for the lazily created reflection target; it stays null until ReflectionRT
        /// is first read.
        /// </summary>
        private static Microsoft.Xna.Framework.Graphics.RenderTarget2D reflectionRT;

        public static Microsoft.Xna.Framework.Graphics.RenderTarget2D ReflectionRT {
            get {
                if (reflectionRT == null) {
                    // The target is sized from the back buffer when it is first read; a later
                    // change in back buffer size does not resize the cached target.
                    reflectionRT = RenderPass2D.CreateRenderTarget(Engine.BackBufferSize);
                }
                return reflectionRT;
            }
        }

        private static RenderPass2D avatarBGPass;
        public static RenderPass2D AvatarBGPass {
            get {
                if (avatarBGPass == null) {
                    // A square pass whose sides both equal the back buffer height.
                    avatarBGPass = new RenderPass2D(new Microsoft.Xna.Framework.Vector2(Engine.BackBufferHeight, Engine.BackBufferHeight));
                }
                return avatarBGPass;
            }
        }

        private static RenderPass2D aaPass;
        public static RenderPass2D AntialiasPass {
            get {
                if (aaPass == null) {
                    // An antialias pass at back buffer size with four-sample multisampling, built
                    // once.
                    aaPass = new Barrage.Render.Passes.AntialiasRenderPass(Engine.BackBufferSize, Microsoft.Xna.Framework.Graphics.MultiSampleType.FourSamples);
                }
                return aaPass;
            }
        }

        private static Barrage.GameUtils.Render.BloomRenderProcess bloomProcess;
        public static Barrage.GameUtils.Render.BloomRenderProcess BloomProcess {
            get {
                if (bloomProcess == null) {
                    // The bloom process is constructed with null and then given its own render
                    // target; both steps happen once, on first access.
                    bloomProcess = new Barrage.GameUtils.Render.BloomRenderProcess(null);
                    bloomProcess.SetRenderTarget(Barrage.Render.RenderPass2D.CreateRenderTarget(), true);
                }
                return bloomProcess;
            }
        }
    }
}

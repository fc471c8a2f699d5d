/*
 * A loader control that builds the next stage and its section during a layout's loading phase.
 * startLoading disables and clears physics and prepares the next round before base loading begins.
 * Load waits for preloading, gets the stage from the current game, wraps it in a StageSection and
 * initialises its scenes. PostLoad re-enables physics. LoadedSection and LoadedStage stay null
 * until Load has run.
 */
using System;
using Barrage.GameUtils.Template.Controls;
using Barrage.GUI;
using Barrage.Meshes.Text;
using Barrage.GameUtils.Template;
using AvatarBump.Sections;
using AvatarBump.Logic;
using AvatarBump.Logic.Mode;
using Barrage.Global;
using Barrage.GameUtils.Game;

namespace AvatarBump.Template.Controls
{
    class StageLoader:Loader
    {
        public const string Type = "StageLoader";

        public override string ControlType
        {
            get 
            {
                return Type;
            }
        }

        

        private AvatarBump.Sections.StageSection section=null;
        private AvatarBump.Logic.Stage stage = null;

        public StageLoader(Layout layout) : base(layout) { }

        public override void startLoading()
        {
            // Physics stays off and empty while the new stage is built.
            Engine.Physics.Enabled = false;
            Engine.Physics.Clear();
            GameManager.PrepareNextRound();
            base.startLoading();
        }

        public AvatarBump.Sections.StageSection LoadedSection
        {
            get
            {
                return section;
            }
        }

        public AvatarBump.Logic.Stage LoadedStage
        {
            get
            {
                return stage;
            }
        }

        protected override void Load()
        {
            // Preloading must finish before the stage is created.
            Engine.Game.WaitForPreloadFinish();
            stage = GameManager.CurrentGame.LoadStage();
            section = new StageSection(stage);
            section.InitScenes();
        }

        protected override void PostLoad()
        {
            Engine.Physics.Enabled = true;
        }
    }
}

/*
 * Base class for menu sections that draw the shared BGScene behind their own scenes. After the
 * base scenes are set up, it adds the background singleton. It then builds a single render process
 * that draws the background, the default scene and the awards scene, in that order.
 */
using Barrage;
using Barrage.GameUtils.Sections;
using Barrage.GameUtils.Awards;
using Barrage.GUI;
using Barrage.Render;
using AvatarBump.Scenes;

namespace AvatarBump.Sections
{
    abstract class BGSection : AwardsSection
    {
        private BGScene bgScene;
        protected BGScene BGScene
        {
            get
            {
                return bgScene;
            }
        }

        public BGSection(Layout layout) : base(layout)
        {
        }

        public BGSection(string layout) : base(layout)
        {
        }

        protected override void initScenes()
        {
            // The base scenes are set up before the background scene is added.
            base.initScenes();
            bgScene = BGScene.Instance;
            AddScene(bgScene);
        }

        protected override void initRenderProcesses()
        {
            RenderProcess process = new RenderProcess();
            // The final pass clears neither colour nor depth.
            process.FinalRenderPass.MustClearColor = false;
            process.FinalRenderPass.MustClearDepth = false;
            process.addSource(bgScene);
            process.addSource(DefaultScene);
            process.addSource(AwardsScene.Instance);
            renderProcesses.Add(process);
        }

        public override void MainLoop()
        {
            base.MainLoop();
        }
    }
}

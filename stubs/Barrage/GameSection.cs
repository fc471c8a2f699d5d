// Stand-in for the engine's Barrage.GameSection: one screen of the game. It holds a layout (if any),
// scenes and render processes. InitSection builds the scenes (a LayoutScene for the layout) and the
// render processes; MainLoop updates the layout (GUI input); the engine then updates the scenes.
using System.Collections.Generic;
using Barrage.GUI;
using Barrage.GUI.Controls;
using Barrage.GUI.Controls.GroupControls;
using Barrage.Render;

namespace Barrage
{
    public abstract class GameSection
    {
        protected List<RenderProcess> renderProcesses = new List<RenderProcess>();
        private readonly List<Scene> scenes = new List<Scene>();
        private readonly Layout layout;

        protected GameSection()
        {
        }

        protected GameSection(Layout layout)
        {
            this.layout = layout;
            layout.Owner = this;
        }

        public abstract int Id { get; }

        public Layout Layout
        {
            get { return layout; }
        }

        public Scene DefaultScene { get; private set; }

        internal List<Scene> Scenes
        {
            get { return scenes; }
        }

        public virtual void InitSection()
        {
            initScenes();
            initRenderProcesses();
        }

        protected virtual void initScenes()
        {
            if (layout != null)
            {
                DefaultScene = new LayoutScene(layout);
                AddScene(DefaultScene);
            }
        }

        protected virtual void initRenderProcesses()
        {
        }

        protected void AddScene(Scene scene)
        {
            scenes.Add(scene);
        }

        protected void AddRenderProcess(RenderProcess process)
        {
            renderProcesses.Add(process);
        }

        public void RegisterButtonEvent(string path, ButtonHandler handler)
        {
            ((Button)layout.GetControl(path)).OnInteraction += handler;
        }

        public void UnRegisterButtonEvent(string path, ButtonHandler handler)
        {
            Button button = layout.GetControl(path) as Button;
            if (button != null)
                button.OnInteraction -= handler;
        }

        public void RegisterGroupCancelEvent(string path, GroupInteractionHandler handler)
        {
            ((Group)layout.GetControl(path)).OnCancel += handler;
        }

        public virtual void MainLoop()
        {
            if (layout != null)
                layout.Update();
        }

        internal void UpdateScenes()
        {
            foreach (Scene scene in scenes.ToArray())
                if (scene.Enabled)
                    scene.Update();
        }

        public virtual void Dispose()
        {
            if (DefaultScene != null)
                DefaultScene.Dispose();
            if (layout != null)
                layout.Dispose();
        }
    }
}

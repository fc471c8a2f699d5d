// Stand-in for the engine's Barrage.Render.RenderPass2D: a pass that would draw its source scenes
// into a render target. It keeps its settings and sources; it draws nothing, and its render target
// is a null placeholder.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Barrage.Render
{
    public class RenderPass2D
    {
        public List<SceneRenderData> Sources { get; } = new List<SceneRenderData>();
        public RenderTarget2D RenderTarget { get; private set; }
        public Vector2 Size { get; private set; }
        public bool MustClearColor { get; set; } = true;
        public bool MustClearDepth { get; set; } = true;
        public bool ZCull { get; set; } = true;
        public Color BackgroundColor { get; set; } = Color.Black;

        public RenderPass2D(bool ownRenderTarget)
        {
        }

        public RenderPass2D(Vector2 size)
        {
            Size = size;
        }

        public static RenderTarget2D CreateRenderTarget()
        {
            return null;
        }

        public static RenderTarget2D CreateRenderTarget(Vector2 size)
        {
            return null;
        }

        public void SetRenderTarget(RenderTarget2D renderTarget, bool owned)
        {
            RenderTarget = renderTarget;
        }

        public void addSource(Scene scene)
        {
            Sources.Add(new SceneRenderData(scene, null));
        }

        public void addSource(SceneRenderData source)
        {
            Sources.Add(source);
        }

        public void Clear()
        {
            Sources.Clear();
        }

        public virtual void Render()
        {
        }
    }
}

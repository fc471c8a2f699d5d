// Stand-in for the engine's Barrage.Render.RenderPass2D: a pass that would draw its source scenes
// into a render target. It keeps its settings; it draws nothing, and its render target is a null
// placeholder.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Barrage.Render
{
    public class RenderPass2D
    {
        public RenderTarget2D RenderTarget { get; private set; }
        public bool MustClearColor { get; set; } = true;
        public bool MustClearDepth { get; set; } = true;
        public bool ZCull { get; set; } = true;
        public Color BackgroundColor { get; set; } = Color.Black;

        public RenderPass2D(bool ownRenderTarget)
        {
        }

        public RenderPass2D(Vector2 size)
        {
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
        }

        public void addSource(SceneRenderData source)
        {
        }

        public void Clear()
        {
        }

        public virtual void Render()
        {
        }
    }
}

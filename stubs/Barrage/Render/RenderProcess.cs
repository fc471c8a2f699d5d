// Stand-in for the engine's Barrage.Render.RenderProcess: intermediate passes followed by a final
// pass. It keeps the final pass and draws nothing.
using Microsoft.Xna.Framework.Graphics;

namespace Barrage.Render
{
    public class RenderProcess
    {
        public RenderPass2D FinalRenderPass { get; private set; }

        public RenderProcess()
            : this(new RenderPass2D(false))
        {
        }

        public RenderProcess(RenderPass2D finalRenderPass)
        {
            FinalRenderPass = finalRenderPass;
        }

        public RenderTarget2D RenderTarget
        {
            get { return FinalRenderPass.RenderTarget; }
        }

        public void SetRenderTarget(RenderTarget2D renderTarget, bool owned)
        {
            FinalRenderPass.SetRenderTarget(renderTarget, owned);
        }

        public void addSource(Scene scene)
        {
            FinalRenderPass.addSource(scene);
        }

        public void addIntermediatePass(RenderPass2D pass)
        {
        }

        public virtual void Render()
        {
        }
    }
}

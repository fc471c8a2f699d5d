// Stand-in for the engine's Barrage.Render.Passes.AntialiasRenderPass: a multisampled render pass.
// It keeps its settings and draws nothing.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Barrage.Render.Passes
{
    public class AntialiasRenderPass : RenderPass2D
    {
        public MultiSampleType MultiSampleType { get; private set; }

        public AntialiasRenderPass(Vector2 size, MultiSampleType multiSampleType)
            : base(size)
        {
            MultiSampleType = multiSampleType;
        }
    }
}

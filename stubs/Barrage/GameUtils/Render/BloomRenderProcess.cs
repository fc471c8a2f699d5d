// Stand-in for the engine's Barrage.GameUtils.Render.BloomRenderProcess: the bloom post-process.
// It keeps its settings and draws nothing.
using Microsoft.Xna.Framework.Graphics;
using Barrage.Render;

namespace Barrage.GameUtils.Render
{
    public class BloomRenderProcess : RenderProcess
    {
        public float BloomMultiplier { get; set; }
        public float BloomThreshold { get; set; }

        public BloomRenderProcess(Texture2D source)
        {
        }

        public void SetSource(Texture2D source)
        {
        }
    }
}

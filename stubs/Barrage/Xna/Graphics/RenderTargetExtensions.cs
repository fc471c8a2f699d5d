// Stand-in for XNA 3.1's RenderTarget2D.GetTexture(), which MonoGame lacks: there a render target is
// itself the texture.
namespace Microsoft.Xna.Framework.Graphics
{
    public static class RenderTargetExtensions
    {
        public static Texture2D GetTexture(this RenderTarget2D renderTarget)
        {
            return renderTarget;
        }
    }
}

// Stand-in for the engine's Barrage.GameUtils.Meshes.HUDRectangle: the framed panel behind HUD and
// menu boxes, of a given size. It draws nothing.
using Microsoft.Xna.Framework;

namespace Barrage.GameUtils.Meshes
{
    public class HUDRectangle : Mesh
    {
        public HUDRectangle(Vector2 size)
        {
        }
    }
}

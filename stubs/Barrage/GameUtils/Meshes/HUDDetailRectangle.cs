// Stand-in for the engine's Barrage.GameUtils.Meshes.HUDDetailRectangle: the inner detail panel of a
// HUD box, of a given size. It draws nothing.
using Microsoft.Xna.Framework;

namespace Barrage.GameUtils.Meshes
{
    public class HUDDetailRectangle : Mesh
    {
        public HUDDetailRectangle(Vector2 size)
        {
        }
    }
}

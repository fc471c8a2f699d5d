// Stand-in for the engine's Barrage.Meshes.Sized2DRectangleMesh: a textured 2D rectangle of a given
// size, shifted by Offset. It stores what is set and draws nothing.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Barrage.Meshes
{
    public class Sized2DRectangleMesh : Mesh
    {
        public Vector2 Offset { get; set; }

        public Sized2DRectangleMesh(Vector2 size, Texture2D texture)
        {
            FirstMaterial.Texture = texture;
        }
    }
}

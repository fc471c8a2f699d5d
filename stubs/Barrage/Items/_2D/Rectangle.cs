// Stand-in for the engine's Barrage.Items._2D.Rectangle: an item with one 2D rectangle mesh, either
// textured or of a plain colour.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Barrage.Meshes;

namespace Barrage.Items._2D
{
    public class Rectangle : Item
    {
        public Sized2DRectangleMesh RectangleMesh { get; private set; }

        public Rectangle(Texture2D texture, Vector2 size)
        {
            RectangleMesh = new Sized2DRectangleMesh(size, texture);
            addMesh(RectangleMesh);
        }

        public Rectangle(Vector2 size, Color color)
            : this(null, size)
        {
            RectangleMesh.Diffuse = color;
        }

        public Sized2DRectangleMesh Mesh
        {
            get { return RectangleMesh; }
        }
    }
}

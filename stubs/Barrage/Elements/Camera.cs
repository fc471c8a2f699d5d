// Stand-in for the engine's Barrage.Elements.Camera: its motion holds the view matrix and
// 'projection' the projection; it projects points with them. It renders nothing.
using Microsoft.Xna.Framework;

namespace Barrage.Elements
{
    public class Camera : Element
    {
        protected Matrix projection = Matrix.Identity;

        public virtual Vector3 Position
        {
            get { return Matrix.Invert(View).Translation; }
        }

        private Matrix View
        {
            get { return motion.Matrix; }
        }

        public Vector4 ProjectPoint(Vector3 point)
        {
            return Vector4.Transform(new Vector4(point, 1), View * projection);
        }

        public Vector4 UnprojectPoint(Vector3 point)
        {
            return Vector4.Transform(new Vector4(point, 1), Matrix.Invert(View * projection));
        }
    }
}

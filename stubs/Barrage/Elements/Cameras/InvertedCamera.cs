// Stand-in for the engine's Barrage.Elements.Cameras.InvertedCamera: the mirror of another camera
// below the ground plane (y = 0), used for the reflection pass.
using Microsoft.Xna.Framework;

namespace Barrage.Elements.Cameras
{
    public class InvertedCamera : Camera
    {
        private Camera source;

        public InvertedCamera(Camera source)
        {
            this.source = source;
        }

        public override Vector3 Position
        {
            get
            {
                Vector3 p = source.Position;
                return new Vector3(p.X, -p.Y, p.Z);
            }
        }
    }
}

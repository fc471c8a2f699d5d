// Stand-in for the engine's Barrage.Elements.Cameras.LookAtCamera: a perspective camera at a fixed
// position looking at a fixed point.
using Microsoft.Xna.Framework;

namespace Barrage.Elements.Cameras
{
    public class LookAtCamera : Camera
    {
        private Vector3 position;

        public LookAtCamera(Vector3 position, Vector3 target)
        {
            this.position = position;
            motion.Matrix = Matrix.CreateLookAt(position, target, Vector3.Up);
            SetViewportSize(1);
        }

        public override Vector3 Position
        {
            get { return position; }
        }

        public void SetViewportSize(float aspectRatio)
        {
            projection = Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver4, aspectRatio, 0.1f, 10000);
        }
    }
}

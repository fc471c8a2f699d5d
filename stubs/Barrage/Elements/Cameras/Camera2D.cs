// Stand-in for the engine's Barrage.Elements.Cameras.Camera2D: the 2D camera over the pseudo back
// buffer (720 units high, as wide as the screen's aspect ratio gives), with the origin at the centre.
using Microsoft.Xna.Framework;
using Barrage.Global;

namespace Barrage.Elements.Cameras
{
    public class Camera2D : Camera
    {
        public static float PseudoBackBufferHeight
        {
            get { return 720; }
        }

        public static float PseudoBackBufferWidth
        {
            get { return 720 * Engine.AspectRatio; }
        }

        public static Vector2 PseudoBackBufferSize
        {
            get { return new Vector2(PseudoBackBufferWidth, PseudoBackBufferHeight); }
        }

        public Camera2D()
        {
            projection = Matrix.CreateOrthographic(PseudoBackBufferWidth, PseudoBackBufferHeight, -1000, 1000);
        }
    }
}

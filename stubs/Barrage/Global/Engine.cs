// Stand-in for the engine's Engine: the one place that holds the shared physics simulator, the
// content manager, the storage device and the running game. It draws nothing.
using Microsoft.Xna.Framework;

namespace Barrage.Global
{
    public partial class Engine
    {
        public static Barrage.FarseerPhysics.PhysicsSimulator Physics { get; private set; } = new Barrage.FarseerPhysics.PhysicsSimulator();
        public static Barrage.Content.ContentManager ContentManager { get; private set; } = new Barrage.Content.ContentManager();
        public static Barrage.Storage.StorageDevice GlobalStorageDevice { get; private set; } = new Barrage.Storage.StorageDevice();

        public static Vector2 BackBufferSize { get; private set; } = new Vector2(1280, 720);
        public static int BackBufferHeight { get { return (int)BackBufferSize.Y; } }
        public static float AspectRatio { get { return BackBufferSize.X / BackBufferSize.Y; } }

        public Engine(int width, int height, bool fullScreen, bool multiSampling, bool vSync)
        {
            BackBufferSize = new Vector2(width, height);
        }
    }
}

// Stand-in for the engine's Barrage.Scenes.Scene2D: a scene seen through a 2D camera.
using Barrage.Elements.Cameras;

namespace Barrage.Scenes
{
    public class Scene2D : Scene
    {
        public Scene2D()
        {
            Camera = new Camera2D();
        }
    }
}

// Stand-in for the engine's Barrage.Render.SceneRenderData: a scene and the camera to draw it with.
using Barrage.Elements;

namespace Barrage.Render
{
    public class SceneRenderData
    {
        public Scene Scene { get; private set; }
        public Camera Camera { get; private set; }

        public SceneRenderData(Scene scene, Camera camera)
        {
            Scene = scene;
            Camera = camera;
        }
    }
}

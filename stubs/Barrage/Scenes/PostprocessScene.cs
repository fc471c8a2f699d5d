// Stand-in for the engine's Barrage.Scenes.PostprocessScene: a 2D scene holding one full-screen
// rectangle (PostProcess) that shows a texture through a shader. It draws nothing.
using Microsoft.Xna.Framework.Graphics;
using Barrage.Elements.Cameras;
using Barrage.Meshes;
using Barrage.Shaders;

namespace Barrage.Scenes
{
    public class PostprocessScene : Scene2D
    {
        public PostProcessMesh PostProcess { get; private set; }

        public PostprocessScene(Texture2D texture, Shader shader)
        {
            PostProcess = new PostProcessMesh(texture);
            PostProcess.Shader = shader;
            Add(new Item(PostProcess));
        }
    }

    public class PostProcessMesh : Sized2DRectangleMesh
    {
        public PostProcessMesh(Texture2D texture)
            : base(Camera2D.PseudoBackBufferSize, texture)
        {
        }

        public Material Material
        {
            get { return FirstMaterial; }
        }
    }
}

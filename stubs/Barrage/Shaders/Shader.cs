// Stand-in for the engine's Barrage.Shaders.Shader: a named shader placeholder that shades nothing.
namespace Barrage.Shaders
{
    public class Shader
    {
        public string Name { get; private set; }

        public Shader(string name)
        {
            Name = name;
        }
    }
}

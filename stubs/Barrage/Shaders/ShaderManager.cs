// Stand-in for the engine's Barrage.Shaders.ShaderManager: shader placeholders by name.
namespace Barrage.Shaders
{
    public static class ShaderManager
    {
        public static NamedTable<Shader> Shaders { get; } = new NamedTable<Shader>(name => new Shader(name));
    }
}

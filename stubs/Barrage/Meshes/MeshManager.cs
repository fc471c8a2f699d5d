// Stand-in for the engine's Barrage.Meshes.MeshManager: shared meshes by name, each a blank mesh
// placeholder.
namespace Barrage.Meshes
{
    public static class MeshManager
    {
        public static NamedTable<Mesh> Meshes { get; } = new NamedTable<Mesh>(name => new Mesh());
    }
}

// Stand-in for the engine's Barrage.Meshes.XMesh: a mesh loaded from a model file. The model is a
// blank placeholder: one mesh with one material, nothing is read.
using System.Collections.Generic;

namespace Barrage.Meshes
{
    public class XMesh : Mesh
    {
        public string Path { get; private set; }

        public XMesh(string path)
        {
            Path = path;
            materials.Add(new Material());
        }

        public static List<XMesh> LoadMeshes(string path)
        {
            return new List<XMesh> { new XMesh(path) };
        }
    }
}

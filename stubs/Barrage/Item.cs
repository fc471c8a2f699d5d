// Stand-in for the engine's Barrage.Item: a node that carries meshes. Meshes lists them, so the
// console's look can read the text meshes of visible items.
using System.Collections.Generic;
using Barrage.Elements;

namespace Barrage
{
    public class Item : Node
    {
        public List<Mesh> Meshes { get; } = new List<Mesh>();

        public Item()
        {
        }

        public Item(Mesh mesh)
        {
            addMesh(mesh);
        }

        public void addMesh(Mesh mesh)
        {
            Meshes.Add(mesh);
        }

        public void removeMesh(Mesh mesh)
        {
            Meshes.Remove(mesh);
        }
    }
}

// Stand-in for the engine's Barrage.Meshes.InstancedMesh: one model drawn at many places. It draws
// nothing.
using Microsoft.Xna.Framework;

namespace Barrage.Meshes
{
    public class InstancedMesh : Mesh
    {
        public InstancedMesh(string modelName)
        {
        }

        public InstancedMesh(string modelName, int capacity)
        {
        }

        public void ClearInstances()
        {
        }

        public void AddInstance(Motion motion, bool visible)
        {
        }

        public void AddInstance(Matrix matrix, bool visible)
        {
        }

        public void UpdateData()
        {
        }
    }
}

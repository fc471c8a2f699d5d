// Stand-in for the engine's Barrage.Meshes.InstancedMesh: one model drawn at many places. It keeps
// the instance list and draws nothing.
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Barrage.Meshes
{
    public class InstancedMesh : Mesh
    {
        public string ModelName { get; private set; }
        public int Capacity { get; private set; }
        public List<Matrix> Instances { get; } = new List<Matrix>();

        public InstancedMesh(string modelName)
            : this(modelName, 0)
        {
        }

        public InstancedMesh(string modelName, int capacity)
        {
            ModelName = modelName;
            Capacity = capacity;
        }

        public void ClearInstances()
        {
            Instances.Clear();
        }

        public void AddInstance(Motion motion, bool visible)
        {
            if (visible)
                Instances.Add(motion.Matrix);
        }

        public void AddInstance(Matrix matrix, bool visible)
        {
            if (visible)
                Instances.Add(matrix);
        }

        public void UpdateData()
        {
        }
    }
}

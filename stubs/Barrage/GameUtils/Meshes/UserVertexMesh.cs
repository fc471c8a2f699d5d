// Stand-in for the engine's Barrage.GameUtils.Meshes.UserVertexMesh: a mesh whose vertices the game
// fills in. It keeps the vertex array and draws nothing.
using Microsoft.Xna.Framework.Graphics;

namespace Barrage.GameUtils.Meshes
{
    public abstract class UserVertexMesh<T> : Mesh where T : struct
    {
        private T[] vertices = new T[0];

        public T[] Vertices
        {
            get { return vertices; }
        }

        public abstract PrimitiveType PrimitiveType { get; }

        public abstract int PrimitiveCount { get; }

        protected void initMesh(int vertexCount)
        {
            vertices = new T[vertexCount];
        }

        protected void updateBoundingSphere()
        {
        }
    }
}

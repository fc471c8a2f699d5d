/*
 * Builds the flat square ground of the 3D stage. It has four vertices, each carrying a normal and
 * tangent frame, and is drawn as a two-triangle strip with a gray, shiny material and the Ground
 * shader.
 */
using Barrage.Global;
using Microsoft.Xna.Framework;
using Barrage.GameUtils.Meshes;
using Barrage.Shaders;
using Barrage.Textures;

namespace AvatarBump.Meshes
{
    class GroundMesh:UserVertexMesh<Barrage.Global.Vertex.VertexNormalMap>
    {
        public GroundMesh()
        {
            // Vertices are built before the material and shader are set.
            initMesh();

            Barrage.Material m = new Barrage.Material();
            m.Ambient = Microsoft.Xna.Framework.Color.Gray;
            m.Shininess = 40;
            materials.Add(m);
            shader = ShaderManager.Shaders["Ground"];
        }

        public override Microsoft.Xna.Framework.Graphics.PrimitiveType PrimitiveType
        {
            get { return Microsoft.Xna.Framework.Graphics.PrimitiveType.TriangleStrip; }
        }

        public override int PrimitiveCount
        {
            // Four strip vertices yield two triangles, which together cover the square.
            get { return 2; }
        }

        private void initMesh()
        {
            base.initMesh(4);

            Barrage.Global.Vertex.VertexNormalMap[] v = Vertices;
            // Half-size 7.2 gives a 14.4 by 14.4 square centred on the origin at height zero.
            float halfSize = 7.2f;
            // Strip order v0,v1,v2 then v1,v2,v3 forms the two triangles. Texture coordinates run
            // 0 to 1 across the square, and all vertices share the same up normal and frame
            // vectors.
            v[0] = new Barrage.Global.Vertex.VertexNormalMap(new Vector3(-halfSize, 0, halfSize), new Vector2(0, 0), Vector3.Up, Vector3.Forward, Vector3.Left);
            v[1] = new Barrage.Global.Vertex.VertexNormalMap(new Vector3(-halfSize, 0, -halfSize), new Vector2(0, 1), Vector3.Up, Vector3.Forward, Vector3.Left);
            v[2] = new Barrage.Global.Vertex.VertexNormalMap(new Vector3(halfSize, 0, halfSize), new Vector2(1, 0), Vector3.Up, Vector3.Forward, Vector3.Left);
            v[3] = new Barrage.Global.Vertex.VertexNormalMap(new Vector3(halfSize, 0, -halfSize), new Vector2(1, 1), Vector3.Up, Vector3.Forward, Vector3.Left);
            // Recomputed after the vertices are filled, so the bounds cover the finished quad.
            updateBoundingSphere();
        }

    }
}

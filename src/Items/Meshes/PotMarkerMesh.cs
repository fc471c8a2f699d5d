/*
 * Builds a flat textured square in the XZ plane, centred on the origin with its normal pointing
 * up, drawn with the "PotMarker" shader. The constructor fills six vertices that form two
 * triangles. It then attaches one material whose texture is looked up by name in the texture
 * registry.
 */
using Barrage.GameUtils.Meshes;
using Barrage.Global.Vertex;
using Microsoft.Xna.Framework.Graphics;
using Barrage;
using Barrage.Shaders;
using Barrage.Textures;
using Barrage.Global;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace AvatarBump.Items.Meshes
{
    class PotMarkerMesh : UserVertexMesh<VertexPositionUVNormal>
    {
        /// <summary>
        /// radius is half the side length of the square. The texture is only looked up here, not
        /// loaded, so it must already be in TextureManager.Textures under textureName.
        /// </summary>
        public PotMarkerMesh(string textureName, float radius): base()
        {
            initMesh(radius);

            Material material = new Material();
            material.Texture = TextureManager.Textures[textureName];
            materials.Add(material);
            shader = ShaderManager.Shaders["PotMarker"];
        }

        public override PrimitiveType PrimitiveType
        {
            get { return PrimitiveType.TriangleList; }
        }

        public override int PrimitiveCount
        {
            // A triangle list of six vertices makes two triangles.
            get { return 2; }
        }

        private void initMesh(float radius)
        {
            base.initMesh(6);

            VertexPositionUVNormal[] vertices = this.Vertices;


            // The first triangle uses the corners (-r,-r), (r,-r) and (-r,r) in XZ. The second
            // repeats two of those corners and adds (r,r). For radius 2 the square spans -2..2 on
            // both axes, with UVs running from 0 to 1 corner to corner.
            vertices[0] = new VertexPositionUVNormal(new Vector3(-radius, 0, -radius), new Vector2(0, 0), Vector3.UnitY);//0, 0                                        
            vertices[1] = new VertexPositionUVNormal(new Vector3(radius, 0, -radius), new Vector2( 1, 0), Vector3.UnitY);// 1, 0
            vertices[2] = new VertexPositionUVNormal(new Vector3(-radius, 0, radius), new Vector2(0,  1), Vector3.UnitY);// 0,1

            vertices[3] = new VertexPositionUVNormal(new Vector3(-radius, 0, radius), new Vector2(0, 1), Vector3.UnitY);

            vertices[4] = new VertexPositionUVNormal(new Vector3(radius, 0, -radius), new Vector2(1,  0), Vector3.UnitY);
            vertices[5] = new VertexPositionUVNormal(new Vector3(radius, 0, radius), new Vector2(1, 1), Vector3.UnitY);// 1,1

            
            // This runs after all six positions are set, so the bounds match the final square.
            updateBoundingSphere();
        }
    }
}

/*
 * Builds a batch of flat, textured square markers on the ground plane, each drawn as two triangles
 * in a fixed-size vertex array. Callers clear and add markers, then call Update to rewrite the
 * vertices and the drawn primitive count. PrimitiveCount changes only inside Update, so added or
 * cleared markers show only after it runs. Markers beyond the capacity given to the constructor
 * are dropped.
 */
using Barrage;
using Barrage.GameUtils.Meshes;
using Barrage.Global.Vertex;
using Barrage.Meshes;
using Barrage.Shaders;
using Barrage.Textures;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace AvatarBump.Items.Meshes
{
    class GroundMarkerMesh : UserVertexMesh<VertexPositionColorUVNormal>
    {

        private struct Marker
        {
            public Vector3 position;
            public Color color;
            public float rotation;
            public float radius;
        }

        private List<Marker> markers;
        private int maxMarkerCount;

        private int markerCount;


        public GroundMarkerMesh(int maxMarkerCount)
            :base()
        {
            this.maxMarkerCount = maxMarkerCount;
            markers = new List<Marker>(maxMarkerCount);

            // The mesh uses six vertices per marker, two triangles of three each, so the array
            // holds maxMarkerCount quads.
            initMesh(6 * maxMarkerCount);


            Material mat = new Material();
            mat.Texture = TextureManager.Textures["GroundMarker"];
            materials.Add(mat);
            shader = ShaderManager.Shaders["GroundMarker"];
        }

        /// <summary>
        /// Only the list is cleared; markerCount and the vertices keep their old values until
        /// Update runs.
        /// </summary>
        public void ClearMarkers()
        {
            markers.Clear();
        }

        public void AddMarker(Vector3 worldPos, Color color, float rotation, float radius)
        {
            Marker marker = new Marker();
            marker.position = worldPos;
            marker.color = color;
            marker.rotation = rotation;
            marker.radius = radius;

            markers.Add(marker);
        }

        public override PrimitiveType PrimitiveType
        {
            get { return PrimitiveType.TriangleList; }
        }

        public override int PrimitiveCount
        {
            // Each marker contributes two triangles.
            get { return 2 * markerCount; }
        }

        public void Update()
        {
            VertexPositionColorUVNormal[] vertices = Vertices;

            for (int i = 0; i < markers.Count; ++i)
            {
                Marker m = markers[i];
                // Rotating about Y spins the square within the ground plane. Corners at (±radius,
                // 0, ±radius) are rotated, then offset by the position; for example, radius 1,
                // rotation 0 and position (2,0,3) put the first corner at (1,0,2).
                Matrix rot = Matrix.CreateFromAxisAngle(Vector3.UnitY, m.rotation);
                float radius = m.radius;

                // Markers past capacity are skipped because the array has room for only
                // maxMarkerCount quads.
                if (i >= maxMarkerCount)
                    break;

                // The first triangle uses corners (-,-), (+,-) and (-,+); the second uses (-,+),
                // (+,-) and (+,+), so the two share the diagonal. The UVs span 0 to 1, mapping the
                // texture once across the square.
                vertices[6 * i] =
                    new VertexPositionColorUVNormal(m.position + Vector3.Transform(new Vector3(-radius, 0, -radius), rot),
                    m.color, new Vector2(0, 0), Vector3.Up);
                vertices[6 * i + 1] =
                  new VertexPositionColorUVNormal(m.position + Vector3.Transform(new Vector3(radius, 0, -radius), rot),
                  m.color, new Vector2(1, 0), Vector3.Up);
                vertices[6 * i + 2] =
                  new VertexPositionColorUVNormal(m.position + Vector3.Transform(new Vector3(-radius, 0, radius), rot),
                  m.color, new Vector2(0, 1), Vector3.Up);

                vertices[6 * i + 3] =
                    new VertexPositionColorUVNormal(m.position + Vector3.Transform(new Vector3(-radius, 0, radius), rot),
                    m.color, new Vector2(0, 1), Vector3.Up);
                vertices[6 * i + 4] =
                  new VertexPositionColorUVNormal(m.position + Vector3.Transform(new Vector3(radius, 0, -radius), rot),
                  m.color, new Vector2(1, 0), Vector3.Up);
                vertices[6 * i + 5] =
                  new VertexPositionColorUVNormal(m.position + Vector3.Transform(new Vector3(radius, 0, radius), rot),
                  m.color, new Vector2(1, 1), Vector3.Up);
            
            }
            // The loop writes at most maxMarkerCount quads, so only those are drawn.
            markerCount = System.Math.Min(markers.Count, maxMarkerCount);

            updateBoundingSphere();

        }

    }
}

// Stand-in for the engine's vertex formats in Barrage.Global.Vertex: plain structs that store the
// fields they are made with.
using Microsoft.Xna.Framework;

namespace Barrage.Global.Vertex
{
    public struct VertexNormalMap
    {
        public Vector3 Position;
        public Vector2 UV;
        public Vector3 Normal;

        public VertexNormalMap(Vector3 position, Vector2 uv, Vector3 normal, Vector3 tangent, Vector3 binormal)
        {
            Position = position;
            UV = uv;
            Normal = normal;
        }
    }

    public struct VertexPositionColorUV
    {
        public Vector3 Position;
        public Color Color;
        public Vector2 UV;

        public VertexPositionColorUV(Vector3 position, Color color, Vector2 uv)
        {
            Position = position;
            Color = color;
            UV = uv;
        }
    }

    public struct VertexPositionColorUVNormal
    {
        public Vector3 Position;
        public Color Color;
        public Vector2 UV;
        public Vector3 Normal;

        public VertexPositionColorUVNormal(Vector3 position, Color color, Vector2 uv, Vector3 normal)
        {
            Position = position;
            Color = color;
            UV = uv;
            Normal = normal;
        }
    }

    public struct VertexPositionUVNormal
    {
        public Vector3 Position;
        public Vector2 UV;
        public Vector3 Normal;

        public VertexPositionUVNormal(Vector3 position, Vector2 uv, Vector3 normal)
        {
            Position = position;
            UV = uv;
            Normal = normal;
        }
    }
}

// Stand-in for the engine's Barrage.Items.ParticleEmitter: stores its emission settings; no
// particle is ever made or drawn, so ParticleCount stays 0.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Barrage.Elements;

namespace Barrage.Items
{
    public class ParticleEmitter : Element
    {
        public float birthRate;
        public float lifespan;
        public float baseSize;
        public float randomSize;
        public float linearSizeVariation;
        public float quadraticSizeVariation;
        public Vector3 baseSpeed;
        public Vector3 randomSpeed;
        public Vector3 randomOrigin;
        public Vector3 gravity;
        public Vector3 baseColor;
        public Vector3 randomColor;
        public Vector3 colorVariation;

        public Mesh Mesh { get; } = new Mesh();
        public int Capacity { get; private set; }
        public bool WorldTransform { get; set; }

        public ParticleEmitter(Texture2D texture, int capacity)
        {
            Mesh.FirstMaterial.Texture = texture;
            Capacity = capacity;
        }

        public int ParticleCount
        {
            get { return 0; }
        }

        public void Emit()
        {
        }

        public void Emit(Vector3 position)
        {
        }

        public void Emit(float time, Vector3 position)
        {
        }
    }
}

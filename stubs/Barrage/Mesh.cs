// Stand-in for the engine's Barrage.Mesh: a drawable with materials and a shader. It draws nothing.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Barrage.Shaders;

namespace Barrage
{
    public class Mesh
    {
        protected List<Material> materials = new List<Material>();
        protected Shader shader;

        public Mesh()
        {
        }

        public List<Material> Materials
        {
            get { return materials; }
        }

        public Material FirstMaterial
        {
            get
            {
                if (materials.Count == 0)
                    materials.Add(new Material());
                return materials[0];
            }
        }

        public Color Diffuse
        {
            get { return FirstMaterial.Diffuse; }
            set { FirstMaterial.Diffuse = value; }
        }

        public Shader Shader
        {
            get { return shader; }
            set { shader = value; }
        }

        public virtual void Render(Motion motion)
        {
        }
    }
}

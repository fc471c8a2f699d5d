// Stand-in for the engine's Barrage.Material: colours, shininess, textures and shader parameters of
// a mesh. Texture is the first slot of Textures.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Barrage
{
    public class Material
    {
        public Color Ambient { get; set; } = Color.White;
        public Color Diffuse { get; set; } = Color.White;
        public Color Specular { get; set; } = Color.White;
        public float Shininess { get; set; }
        public List<Texture> Textures { get; } = new List<Texture>();
        public List<float> FloatParameters { get; } = new List<float>();

        public Texture Texture
        {
            get { return Textures.Count > 0 ? Textures[0] : null; }
            set
            {
                if (Textures.Count == 0)
                    Textures.Add(value);
                else
                    Textures[0] = value;
            }
        }
    }
}

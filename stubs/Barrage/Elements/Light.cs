// Stand-in for the engine's Barrage.Elements.Light: stores its colours; lights nothing.
using Microsoft.Xna.Framework;

namespace Barrage.Elements
{
    public class Light : Element
    {
        public Color Diffuse { get; set; }
        public Color Ambient { get; set; }
        public Color Specular { get; set; }

        public Light(Color color)
        {
            Diffuse = color;
            Ambient = color;
            Specular = color;
        }
    }
}

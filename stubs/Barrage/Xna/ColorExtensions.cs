// Stand-in for XNA 3.1's Color.TransparentWhite and Color.TransparentBlack, which MonoGame lacks.
namespace Microsoft.Xna.Framework
{
    public static class ColorExtensions
    {
        extension(Color)
        {
            public static Color TransparentWhite => new Color(255, 255, 255, 0);
            public static Color TransparentBlack => new Color(0, 0, 0, 0);
        }
    }
}

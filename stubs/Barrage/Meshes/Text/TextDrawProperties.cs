// Stand-in for the engine's text layout settings in Barrage.Meshes.Text: alignments and the draw
// properties of text meshes and text boxes. They only store what is given.
using Microsoft.Xna.Framework;

namespace Barrage.Meshes.Text
{
    public enum HorizontalAlignment
    {
        Left,
        Center,
        Right,
        Justified
    }

    public enum VerticalAlignment
    {
        Top,
        Center,
        Bottom
    }

    public class TextDrawProperties
    {
        public float Scale { get; set; }
        public Vector2 Position { get; set; }
        public HorizontalAlignment HorizontalAlignment { get; set; }

        public TextDrawProperties(float scale, Vector2 position, HorizontalAlignment horizontalAlignment)
        {
            Scale = scale;
            Position = position;
            HorizontalAlignment = horizontalAlignment;
        }
    }

    public class TextBoxDrawProperties
    {
        public HorizontalAlignment HorizontalAlignment { get; set; }
        public Vector2 Size { get; set; }
        public float Scale { get; set; }
        public VerticalAlignment VerticalAlignment { get; set; }
        public Vector2 Position { get; set; }

        public TextBoxDrawProperties(HorizontalAlignment horizontalAlignment, Vector2 size, float scale, VerticalAlignment verticalAlignment, Vector2 position)
        {
            HorizontalAlignment = horizontalAlignment;
            Size = size;
            Scale = scale;
            VerticalAlignment = verticalAlignment;
            Position = position;
        }
    }
}

// Stand-in for the engine's Barrage.Meshes.Text.TextMesh and TextBoxMesh: a text drawn with a bitmap
// font. Text keeps what the game sets (the console's look prints it); nothing is drawn.
using Microsoft.Xna.Framework;

namespace Barrage.Meshes.Text
{
    public class TextMesh : Mesh
    {
        public BitmapFont Font { get; private set; }
        public string Text { get; set; } = "";
        public Vector2 Offset { get; set; }
        public float Scale { get; set; } = 1;
        public int MaxLength { get; private set; }
        public TextDrawProperties DrawProperties { get; private set; }

        public TextMesh(BitmapFont font, TextDrawProperties drawProperties)
            : this(font, drawProperties, 0)
        {
        }

        public TextMesh(BitmapFont font, TextDrawProperties drawProperties, int maxLength)
        {
            Font = font;
            DrawProperties = drawProperties;
            MaxLength = maxLength;
        }

        protected TextMesh(BitmapFont font)
        {
            Font = font;
        }
    }

    public class TextBoxMesh : TextMesh
    {
        public TextBoxDrawProperties BoxProperties { get; private set; }

        public TextBoxMesh(BitmapFont font, TextBoxDrawProperties boxProperties)
            : base(font)
        {
            BoxProperties = boxProperties;
        }
    }
}

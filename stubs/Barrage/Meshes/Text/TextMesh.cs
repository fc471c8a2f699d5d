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
        public TextMesh(BitmapFont font, TextDrawProperties drawProperties)
            : this(font)
        {
        }

        public TextMesh(BitmapFont font, TextDrawProperties drawProperties, int maxLength)
            : this(font)
        {
        }

        protected TextMesh(BitmapFont font)
        {
            Font = font;
        }
    }

    public class TextBoxMesh : TextMesh
    {
        public TextBoxMesh(BitmapFont font, TextBoxDrawProperties boxProperties)
            : base(font)
        {
        }
    }
}

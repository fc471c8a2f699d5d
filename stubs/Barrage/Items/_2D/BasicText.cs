// Stand-in for the engine's Barrage.Items._2D.BasicText: an item showing one text mesh. Text keeps
// what the game sets (the console's look prints it through the mesh).
using Microsoft.Xna.Framework;
using Barrage.Meshes.Text;

namespace Barrage.Items._2D
{
    public class BasicText : Item
    {
        public TextMesh TextMesh { get; private set; }

        public BasicText(BitmapFont font, TextDrawProperties drawProperties, int maxLength)
        {
            TextMesh = new TextMesh(font, drawProperties, maxLength);
            addMesh(TextMesh);
        }

        public string Text
        {
            get { return TextMesh.Text; }
            set { TextMesh.Text = value; }
        }

        public Color Diffuse
        {
            get { return TextMesh.Diffuse; }
            set { TextMesh.Diffuse = value; }
        }
    }
}

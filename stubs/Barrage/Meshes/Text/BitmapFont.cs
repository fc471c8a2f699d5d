// Stand-in for the engine's Barrage.Meshes.Text.BitmapFont and BitmapFontManager: fonts by name,
// each a placeholder that only knows its name.
namespace Barrage.Meshes.Text
{
    public class BitmapFont
    {
        public string Name { get; private set; }

        public BitmapFont(string name)
        {
            Name = name;
        }
    }

    public static class BitmapFontManager
    {
        public static NamedTable<BitmapFont> Fonts { get; } = new NamedTable<BitmapFont>(name => new BitmapFont(name));
    }
}

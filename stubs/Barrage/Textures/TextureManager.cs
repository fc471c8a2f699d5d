// Stand-in for the engine's Barrage.Textures.TextureManager: textures by name. Every texture is a
// 0x0 placeholder made without a graphics device.
using System;
using System.Runtime.CompilerServices;
using Microsoft.Xna.Framework.Graphics;

namespace Barrage.Textures
{
    public static class TextureManager
    {
        public static NamedTable<Texture2D> Textures { get; } = new NamedTable<Texture2D>(name => Placeholder());

        public static Texture2D LoadTexture(string name)
        {
            return Textures[name];
        }

        public static Texture2D LoadTexture(string name, bool mipmaps)
        {
            return Textures[name];
        }

        // A Texture2D object whose constructor never ran: no device, Width and Height 0.
        public static Texture2D Placeholder()
        {
            Texture2D texture = (Texture2D)RuntimeHelpers.GetUninitializedObject(typeof(Texture2D));
            GC.SuppressFinalize(texture);
            return texture;
        }
    }
}

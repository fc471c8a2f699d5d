// Stand-in for the engine's Barrage.Audios.SoundEffectManager: sound effects by name. Each is a
// null placeholder, so no sound is ever made.
using Microsoft.Xna.Framework.Audio;

namespace Barrage.Audios
{
    public static class SoundEffectManager
    {
        public static NamedTable<SoundEffect> SoundEffects { get; } = new NamedTable<SoundEffect>(name => null);
    }
}

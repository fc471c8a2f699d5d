// Stand-in for the engine's Barrage.Audios.PooledAudio: a sound effect with a number of voices.
// It plays nothing.
using Microsoft.Xna.Framework.Audio;

namespace Barrage.Audios
{
    public class PooledAudio : BaseAudio
    {
        public PooledAudio(SoundEffect soundEffect, int voices)
        {
        }
    }
}

// Stand-in for the engine's Barrage.Audios.PooledAudio: a sound effect with a number of voices.
// It plays nothing.
using Microsoft.Xna.Framework.Audio;

namespace Barrage.Audios
{
    public class PooledAudio : BaseAudio
    {
        public SoundEffect SoundEffect { get; private set; }
        public int Voices { get; private set; }

        public PooledAudio(SoundEffect soundEffect, int voices)
        {
            SoundEffect = soundEffect;
            Voices = voices;
        }
    }
}

// Stand-in for the engine's Barrage.Audios.SimpleAudio: one sound effect. It plays nothing.
using Microsoft.Xna.Framework.Audio;

namespace Barrage.Audios
{
    public class SimpleAudio : BaseAudio
    {
        public SoundEffect SoundEffect { get; private set; }

        public SimpleAudio(SoundEffect soundEffect)
        {
            SoundEffect = soundEffect;
        }
    }
}

// Stand-in for the engine's Barrage.Audios.GroupedAudio: a group of sounds of which one would play
// at a time. It keeps the group and plays nothing.
using System.Collections.Generic;
using Microsoft.Xna.Framework.Audio;

namespace Barrage.Audios
{
    public class GroupedAudio : BaseAudio
    {
        public List<BaseAudio> Audios { get; } = new List<BaseAudio>();

        public void AddAudio(SoundEffect soundEffect)
        {
            Audios.Add(new SimpleAudio(soundEffect));
        }

        public void AddAudio(BaseAudio audio)
        {
            Audios.Add(audio);
        }
    }
}

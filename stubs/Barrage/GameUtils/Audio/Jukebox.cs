// Stand-in for the engine's Barrage.GameUtils.Audio.Jukebox: the in-game music player. It stores
// whether it plays; no music is made.
namespace Barrage.GameUtils.Audio
{
    public class Jukebox
    {
        public static Jukebox Instance { get; } = new Jukebox();

        public bool Playing { get; private set; }

        public void Start()
        {
            Playing = true;
        }

        public void Stop()
        {
            Playing = false;
        }
    }
}

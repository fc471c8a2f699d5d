// Stand-in for the engine's audio settings: the volumes are stored; nothing is played.
namespace Barrage
{
    public static class Audio
    {
        public static float SoundVolume { get; set; } = 1;
        public static float MusicVolume { get; set; } = 1;
    }
}

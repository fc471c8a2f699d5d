// Stand-in for the engine's Barrage.GameUtils.Awards.AwardsScene: the shared scene of award pop-ups.
// With no awards it stays empty.
namespace Barrage.GameUtils.Awards
{
    public class AwardsScene : Barrage.Scene
    {
        public static AwardsScene Instance { get; } = new AwardsScene();
    }
}

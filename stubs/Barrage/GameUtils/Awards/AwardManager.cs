// Stand-in for the engine's Barrage.GameUtils.Awards.AwardManager: the game defines no awards, so there
// is nothing to award, update or save.
namespace Barrage.GameUtils.Awards
{
    public class AwardManager
    {
        public static AwardManager Instance { get; } = new AwardManager();

        public void Update()
        {
        }

        public void Save()
        {
        }
    }
}

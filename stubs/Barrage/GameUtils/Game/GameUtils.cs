// Stand-in for the engine's Barrage.GameUtils.Game.GameUtils: the marketplace offer. There is no
// marketplace: the answer is always unpaid, so the game stays as it is (trial unless a test set it).
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Barrage.GUI;

namespace Barrage.GameUtils.Game
{
    public static class GameUtils
    {
        public static bool TryBuy(PlayerIndex whoPressed, Layout layout)
        {
            return !Guide.IsTrialMode;
        }
    }
}

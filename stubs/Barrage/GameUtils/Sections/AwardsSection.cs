// Stand-in for the engine's Barrage.GameUtils.Sections.AwardsSection: a section that shows award
// pop-ups over its layout (the game has no awards, so it is a plain section with a layout).
using Barrage.GUI;

namespace Barrage.GameUtils.Sections
{
    public abstract class AwardsSection : GameSection
    {
        protected AwardsSection(Layout layout)
            : base(layout)
        {
        }

        protected AwardsSection(string layout)
            : base(Layout.Load(layout))
        {
        }
    }
}

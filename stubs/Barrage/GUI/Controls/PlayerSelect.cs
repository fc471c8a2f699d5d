// Stand-in for the engine's Barrage.GUI.Controls.PlayerSelect: the engine's own player-select control,
// which the game names only in its unused PlayerSelectCreator. It only reads its id.
namespace Barrage.GUI.Controls
{
    public class PlayerSelect : InteractiveControl
    {
        public PlayerSelect(Layout layout)
            : base(layout)
        {
        }

        public override string ControlType
        {
            get { return "PlayerSelect"; }
        }
    }
}

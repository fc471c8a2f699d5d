using Barrage.Elements;
using Microsoft.Xna.Framework;

namespace AvatarBump.Template.Controls
{
    /// <summary>
    /// Player select element: one ABPlayerSelectItem card per pad, in two rows of two centred on
    /// the screen.
    /// </summary>
	public class ABPlayerSelectNode : Node
	{
        private const float POS_Y = -50;
        private const float OFFSET_X = 420;
        private const float OFFSET_Y = 240;

        public ABPlayerSelectNode(ABPlayerSelect playerSelect) : base()
        {
            motion.Translation = new Vector3(0, POS_Y, 0);

            for (int i = 0; i < 4; i++)
            {
                ABPlayerSelectItem item = new ABPlayerSelectItem(playerSelect, (PlayerIndex)i);
                // Pads 1 and 2 on top, 3 and 4 below.
                item.Motion.Translation = new Vector3(OFFSET_X * (-0.5f + i % 2), OFFSET_Y * (0.5f - i / 2), 0);
                this.addElement(item);
            }
        }
    }
}

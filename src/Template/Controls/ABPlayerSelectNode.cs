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

        ABPlayerSelect playerSelect = null;

        public ABPlayerSelectNode(ABPlayerSelect playerSelect) : base()
        {
            this.playerSelect = playerSelect;

            motion.Translation = new Vector3(0, POS_Y, 0);

            // Create one card per pad
            for (int i = 0; i < 4; i++)
            {
                ABPlayerSelectItem item = this.CreateItem(playerSelect, (PlayerIndex)i);
                // Cards sit OFFSET_X apart in a row and OFFSET_Y apart in a column, centred on the
                // node: pads 1 and 2 on top, 3 and 4 below.
                item.Motion.Translation = new Vector3(OFFSET_X * (-0.5f + i % 2), OFFSET_Y * (0.5f - i / 2), 0);
                this.addElement(item);
            }
        }

        /// <summary>
        /// Override point so subclasses can supply their own card type for each pad.
        /// </summary>
        protected virtual ABPlayerSelectItem CreateItem(ABPlayerSelect playerSelect, PlayerIndex index)
        {
            return new ABPlayerSelectItem(playerSelect, index);
        }

		protected override void DoUpdate()
		{
			base.DoUpdate();
		}
    }
}

/*
 * Lays out one results item per versus result in a horizontal row centred on the node, with the
 * node placed 50 units below its parent's origin.
 */
using Barrage.Elements;
using Microsoft.Xna.Framework;

namespace AvatarBump.Template.Controls
{
	public class ABVersusResultsNode : Node
	{
        private const float POS_Y = -50;
        private const float OFFSET_X = 280; 

        ABVersusResults versusResults = null;

        public ABVersusResultsNode(ABVersusResults versusResults) : base()
        {
            this.versusResults = versusResults;

            motion.Translation = new Vector3(0, POS_Y, 0);

            // Create Avatar Results
            for (int i = 0; i < versusResults.Results.Count; i++)
            {
                ABVersusResultsItem item = this.CreateItem(versusResults, i);
                // Items are 280 apart and centred on zero. With four results, i = 0 to 3 gives x =
                // -420, -140, 140 and 420; a single result sits at x = 0.
                item.Motion.Translation = new Vector3(OFFSET_X * (-(versusResults.Results.Count - 1) * 0.5f + i), 0, 0);
                this.addElement(item);
            }
        }

        /// <summary>
        /// Subclasses can override this to supply their own items. It is called from the base
        /// constructor, so an override runs before the subclass's own constructor body.
        /// </summary>
        protected virtual ABVersusResultsItem CreateItem(ABVersusResults versusResults, int index)
        {
            return new ABVersusResultsItem(versusResults, index);
        }

		protected override void DoUpdate()
		{
			base.DoUpdate();
		}
    }
}

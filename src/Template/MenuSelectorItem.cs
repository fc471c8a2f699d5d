/*
 * Extends the menu button label for a Selector. Both a value change and an interaction play the
 * selector sound. Each update rebuilds the text to show the current option with arrows where
 * moving further is possible.
 */
using System;
using Barrage.GUI.Elements;
using Barrage.GameUtils.Template;
using Barrage.GUI.Controls.GroupControls;
using Barrage.Meshes.Text;
using Microsoft.Xna.Framework;
using Barrage.Elements;

namespace AvatarBump.Template
{
	public class MenuSelectorItem : MenuButtonItem, GroupControlElement
	{
		private Selector selector;

		public MenuSelectorItem(Selector selector)
			: base(selector)
		{
			//handle changes of selector
			selector.OnChange += this.OnChange;
			this.selector = selector;
		}

		//change handler
		private void OnChange(Selector selectorChanged, int selection, string value)
		{
			GameTemplate.SelectorAudio.Start();
		}

		/// <summary>
		/// This override does not call the base, so the base interaction sound is not played.
		/// </summary>
		protected override void OnInteraction(Button buttonPressed, PlayerIndex whoPressed)
		{
			GameTemplate.SelectorAudio.Start();
		}

		protected override void DoUpdate()
		{
			// The base sets color and scale first, then the text is replaced, for example "Volume:
			// < 5 >", with two spaces standing in for an arrow at either end of the range.
			base.DoUpdate();

			//text
			this.text.Text = this.selector.Text + ": " +
				(this.selector.CanSelectPrevious ? "< " : "  ") +
				selector.CurrentOptionValue +
				(this.selector.CanSelectNext ? " >" : "  ");
		}

		#region IDisposable Membres

		public override void Dispose()
		{
			if (this.selector != null)
			{
				// Only OnChange is removed here, and base Dispose removes the button events.
				this.selector.OnChange -= this.OnChange;
			}

			this.selector = null;

			base.Dispose();
		}

		#endregion
	}
}

/*
 * Shows a Selector's label on a settings screen on top of SettingsButtonItem. A change or an
 * interaction plays the selector sound, and each update rewrites the text with the current option
 * and arrows.
 */
using System;
using Barrage.GUI.Elements;
using Barrage.GUI.Controls.GroupControls;
using Microsoft.Xna.Framework;
using Barrage.Elements;
using Barrage.Graphics.Mapped;
using Barrage.Meshes;
using Barrage.Graphics.Mapped.Materials;
using Microsoft.Xna.Framework.Graphics;
using Barrage.Meshes.Modifiers;
using Barrage.Meshes.Text;
using Barrage.GUI;
using Barrage.GameUtils;
using Barrage.GameUtils.Template;

namespace AvatarBump.Template
{
	public class SettingsSelectorItem : SettingsButtonItem, GroupControlElement
	{
		private Selector selector;

		public SettingsSelectorItem(Selector selector)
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
		/// This override does not call the inherited handler, so only the selector sound plays.
		/// </summary>
		protected override void OnInteraction(Button buttonPressed, PlayerIndex whoPressed)
		{
			GameTemplate.SelectorAudio.Start();
		}

		protected override void DoUpdate()
		{
			// There is an extra space after the value, so both arrows give "Volume: < 5  >", and
			// at the last option the text ends in the value followed by three spaces.
			base.DoUpdate();

			//text
			this.text.Text = this.selector.Text + ": " +
				(this.selector.CanSelectPrevious ? "< " : "  ") +
				selector.CurrentOptionValue + " " +
				(this.selector.CanSelectNext ? " >" : "  ");
		}

		#region IDisposable Membres

		public override void Dispose()
		{
			if (this.selector != null)
			{
				this.selector.OnChange -= this.OnChange;
			}

			// Clearing the field makes a repeated Dispose skip the unsubscribe above.
			this.selector = null;

			base.Dispose();
		}

		#endregion
	}
}

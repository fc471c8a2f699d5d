/*
 * Draws a Button's label as a centered text mesh and animates it. A focused button turns white and
 * pulses near 1.3 scale, and an unfocused one eases back to red and unit scale. The constructor
 * subscribes to the button's interaction and removal events. Removal detaches this node from its
 * parent, and Dispose unsubscribes both handlers.
 */
using System;
using Barrage;
using Barrage.GUI.Elements;
using Barrage.Elements;
using Barrage.Meshes.Text;
using Barrage.GUI.Controls.GroupControls;
using Microsoft.Xna.Framework;
using Barrage.GameUtils.Template;
using Barrage.Meshes;
using Microsoft.Xna.Framework.Graphics;

namespace AvatarBump.Template
{
	public class MenuButtonItem : Node, GroupControlElement
	{
		//linkage through XML
		private Button button;

		//text mesh
		protected TextMesh text;
		private Item textItem;

		public MenuButtonItem(Button button)
			: base()
		{
			this.text = new TextMesh(ExtendedGameTemplate.MenuFont, new TextDrawProperties(1.0f,
			new Vector2(0.0f, 0.0f), HorizontalAlignment.Center), 30);

			this.text.Offset = new Vector2(0, 38);

			this.text.Text = button.Text;
			this.text.Scale = 1.0f;
			// This starting red matches the unfocused target in DoUpdate, so the fade there has
			// nothing to do until the button has been focused.
			this.text.Diffuse = new Color(255, 50, 50);
			this.textItem = new Item(this.text);

			this.addElement(this.textItem);

			this.button = button;

			// These subscriptions let the button reach this item until Dispose removes them.
			button.OnInteraction += this.OnInteraction;
			button.OnRemoved += this.OnRemoved;
		}

		private void OnRemoved(Barrage.GUI.Control c)
		{
			if (this.Parent != null)
			{
				this.Parent.removeElement(this);
			}
		}
		protected virtual void OnInteraction(Button buttonPressed, PlayerIndex whoPressed)
		{
			GameTemplate.InteractionAudio.Start();
		}

		/// <summary>
		/// When focused, the scale is 1.3 plus 0.025 times a sine at 3 radians per second, so it
		/// swings between 1.275 and 1.325 about every 2.1 seconds.
		/// </summary>
		protected override void DoUpdate()
		{
			//change color
			if (this.button.Focused)
			{
				//white
				this.text.FirstMaterial.Diffuse = new Color(255, 255, 255);

				//increase scale
				this.Motion.Scale = new Vector3(1.3f +
					0.025f * (float)Math.Sin(3.0f * Barrage.Global.Timer.DefaultTimer.TotalTimeSeconds));
			}
			else
			{
				// Each update closes 15% of the remaining gap, so scale 1.3 becomes 1.255 after
				// one update and eases toward 1 over several frames.
				this.text.FirstMaterial.Diffuse = Color.Lerp(
					this.text.FirstMaterial.Diffuse, new Color(255, 50, 50), 0.15f);

				this.Motion.Scale = Vector3.Lerp(this.Motion.Scale, Vector3.One, 0.15f);
			}

			base.DoUpdate();
		}

		#region MenuRenderedElement Membres

		public Element Element
		{
			get
			{
				return this;
			}
		}

		//distance between this and below element
		public float Height
		{
			get
			{
				// The spacing is a fixed 60 whatever the text is.
				return 60;
			}
		}

		#endregion

		#region IDisposable Membres

		public override void Dispose()
		{
			// The button is set to null below, so a second Dispose skips the unsubscribing.
			if (this.button != null)
			{
				this.button.OnInteraction -= this.OnInteraction;
				this.button.OnRemoved -= this.OnRemoved;
			}

			this.button = null;

			base.Dispose();
		}

		#endregion
	}
}

using System;
using Barrage;
using Barrage.Elements;
using Barrage.GUI;
using Barrage.GUI.Elements;
using Barrage.GUI.Controls.GroupControls;
using Barrage.Meshes;
using Barrage.Meshes.Text;
using Barrage.Textures;
using Barrage.Global;
using Barrage.GameUtils.Template;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace AvatarBump.Template
{
    /// <summary>
    /// A menu button node: a highlight rectangle and a left-aligned label, which reacts to the
    /// focus state of the Button it wraps. It subscribes to the button's interaction and removal
    /// events, and Dispose detaches them again.
    /// </summary>
    public class SettingsButtonItem : Node, GroupControlElement
    {
        /// <summary>
        /// Length of the zoom played when the button gains focus, in Timer.DefaultTimer units.
        /// </summary>
        private const long FocusAnimationTime = 125;

        private Button button;
        protected TextMesh text;
        protected Sized2DRectangleMesh bRectangle;
        private Item buttonItem;
        private Item textItem;
        private bool wasFocused;
        private long lastFocusChange;

        public SettingsButtonItem(Button button)
        {
            // 275 by 64 highlight rectangle; its 64 height matches the Height property.
            bRectangle = new Sized2DRectangleMesh(new Vector2(275f, 64f), TextureManager.Textures["GUI/Menu_SelectedItem2"]);
            buttonItem = new Item(bRectangle);
            addElement(buttonItem);
            buttonItem.Motion.Translation = new Vector3(-37.5f, -10f, 0f);

            text = new TextMesh(GameTemplate.StandardFont, new TextDrawProperties(1f, new Vector2(-140f, 0f), HorizontalAlignment.Left), 30);
            text.Text = button.Text;
            textItem = new Item(text);
            addElement(textItem);

            this.button = button;
            button.OnInteraction += new ButtonHandler(OnInteraction);
            // When the button is removed, this node takes itself out of its parent.
            button.OnRemoved += new Control.ControlHandler(OnRemoved);
        }

        private void OnRemoved(Control c)
        {
            if (Parent != null)
                Parent.removeElement(this);
        }

        protected virtual void OnInteraction(Button buttonPressed, PlayerIndex whoPressed)
        {
            GameTemplate.InteractionAudio.Start();
        }

        protected override void DoUpdate()
        {
            // The highlight is fully transparent unless the button has focus.
            bRectangle.FirstMaterial.Diffuse = button.Focused ? Color.White : Color.TransparentBlack;

            // Runs only on the update where focus is first gained: it records the start time and
            // tilts the highlight by a random angle between -0.1 and 0.1 radians.
            if (button.Focused && !wasFocused)
            {
                lastFocusChange = Timer.DefaultTimer.TotalTime;
                buttonItem.Motion.Rotation = Quaternion.CreateFromAxisAngle(Vector3.UnitZ, GameMath.Random.NextFloat(-0.1f, 0.1f));
            }

            if (button.Focused)
            {
                long elapsed = Timer.DefaultTimer.TotalTime - lastFocusChange;
                if (elapsed > FocusAnimationTime)
                {
                    buttonItem.Motion.Scale = Vector3.One;
                    Motion.Scale = Vector3.One;
                }
                else
                {
                    // Example: at elapsed 62 of 125, progress is about 0.5. Interpolate then gives
                    // scales between 1.5 and 1 for the rectangle, and between 1.25 and 1 for the
                    // whole node.
                    float progress = elapsed / (float)FocusAnimationTime;
                    buttonItem.Motion.Scale = new Vector3(GameMath.Interpolate(1.5f, 1f, progress));
                    Motion.Scale = new Vector3(GameMath.Interpolate(1.25f, 1f, progress));
                }
            }
            else
            {
                buttonItem.Motion.Scale = Vector3.One;
                Motion.Scale = Vector3.One;
            }

            // Stored after the checks above so that the next update can detect a new gain of
            // focus.
            wasFocused = button.Focused;
            text.FirstMaterial.Diffuse = Color.White;

            base.DoUpdate();
        }

        public Element Element
        {
            get
            {
                // This node itself serves as the group element.
                return this;
            }
        }

        public float Height
        {
            get
            {
                return 64f;
            }
        }

        public override void Dispose()
        {
            if (button != null)
            {
                // Removing equal delegates detaches the handlers added in the constructor; the
                // button is then cleared.
                button.OnInteraction -= new ButtonHandler(OnInteraction);
                button.OnRemoved -= new Control.ControlHandler(OnRemoved);
            }
            button = null;

            base.Dispose();
        }
    }
}

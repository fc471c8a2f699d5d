/*
 * Shows an animated title banner for a GUI layout: a splat rectangle behind the layout's title
 * text. The banner sits at 0.4 of the pseudo back-buffer height and is tilted by a small random
 * angle. For the first 125 timer units after creation the splat shrinks from scale 3 to 2 and the
 * whole node from 1.25 to 1. After that both scales stay fixed. Each update copies the layout's
 * title into the text and hides the splat while the title is empty.
 */
using System;
using Barrage.Global;
using Barrage.GameUtils.Template;
using Barrage.Elements;
using Barrage.Items._2D;
using Barrage.Meshes.Text;
using Barrage.Elements.Cameras;
using Barrage.GUI;
using Barrage.GUI.Controls.GroupControls;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Barrage.Textures;
using Rectangle = Barrage.Items._2D.Rectangle;

namespace AvatarBump.Template
{
    class ANLayoutTitle:Node
    {
        Layout layout;
        BasicText text;
        Rectangle splatItem;
        long startTime;

        public ANLayoutTitle(Layout layout)
        {
            splatItem = new Rectangle(TextureManager.Textures["GUI/Menu_SelectedItem"], new Vector2(275.0f, 64f));
            splatItem.RectangleMesh.Offset = new Vector2(0, -5f);
            addElement(splatItem);

            text = new BasicText(GameTemplate.TitleFont, new TextDrawProperties(1.0f, Vector2.Zero, HorizontalAlignment.Center), 40);

            Motion.Translation = new Vector3(0, Camera2D.PseudoBackBufferHeight * 0.4f, 0);
            // Random tilt about the Z axis between -0.1 and 0.1 radians.
            Motion.Rotation = Quaternion.CreateFromAxisAngle(Vector3.UnitZ, GameMath.Random.NextFloat(-0.1f, 0.1f));
            this.layout = layout;
            text.Text = layout.Title;

            text.Diffuse = GameTemplate.TitleColor;
            text.Motion.Matrix = new Matrix(1f, 0, 0, 0,
                0, 1f, 0, 0.0005f,
                0, 0, 1f, 0,
                0, 0, 0, 1f);
            addElement(text);
            startTime = Barrage.Global.Timer.DefaultTimer.TotalTime;
        }

        protected override void DoUpdate()
        {
            splatItem.Visible = layout.Title.Length > 0;
            // After 125 units the scales are pinned to their final values, so the interpolation
            // factor never passes 1.
            if (Barrage.Global.Timer.DefaultTimer.TotalTime - startTime > 125)
            {
                splatItem.Motion.Scale = new Vector3(2.0f);
                Motion.Scale = Vector3.One;
            }
            else
            {
                // The factor runs from 0 at creation to 1 at 125 units; halfway through it is 0.5.
                splatItem.Motion.Scale = new Vector3(GameMath.Interpolate(3.0f, 2.0f, (Barrage.Global.Timer.DefaultTimer.TotalTime - startTime)/125.0f));
                Motion.Scale = new Vector3(GameMath.Interpolate(1.25f, 1.0f, (Barrage.Global.Timer.DefaultTimer.TotalTime - startTime) / 125.0f));
            }
            // Re-read on every update, so later changes to the layout's title appear here.
            text.Text = layout.Title;
            base.DoUpdate();
        }
    }
}

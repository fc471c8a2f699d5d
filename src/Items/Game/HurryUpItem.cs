/*
 * Flashes a "hurry up" banner once a timed game's remaining time first drops to 10 seconds or
 * less. DoUpdate watches the current game's time left, triggers OnHurryUp on the frame it crosses
 * that threshold, then animates a short pop-in and hides the banner two seconds later. Timing uses
 * the stage's timer, and the banner appears only while the stage is playable.
 */
namespace AvatarBump.Items.Game
{
    using System;
    using AvatarBump.Logic;
    using AvatarBump.Logic.Mode;
    using Barrage;
    using Barrage.Audios;
    using Barrage.Elements;
    using Barrage.Elements.Cameras;
    using Barrage.Global;
    using Barrage.Language;
    using Barrage.Meshes;
    using Barrage.Meshes.Text;
    using Barrage.Textures;
    using Microsoft.Xna.Framework;

    internal class HurryUpItem : Node
    {
        private Stage stage;
        private TextMesh text;
        private Item textItem, splatItem;
        /// <summary>
        /// Stage-timer value at the moment the banner was triggered; every animation step is
        /// measured from it.
        /// </summary>
        private long showTime;
        /// <summary>
        /// Own show flag, kept apart from Visible so the banner can stay due to show while the
        /// stage is not playable.
        /// </summary>
        private bool isVisible;
        /// <summary>
        /// Time left on the previous frame, used to detect the crossing.
        /// </summary>
        private long lastTimeLeft;

        public HurryUpItem(Stage stage)
        {
            this.splatItem = new Item(new Sized2DRectangleMesh(
                new Vector2(275, 64),
                TextureManager.Textures["GUI/Menu_SelectedItem"]));

            this.stage = stage;
            this.text = new TextMesh(
                Barrage.GameUtils.Template.GameTemplate.TitleFont,
                new TextDrawProperties(1f, Vector2.Zero, HorizontalAlignment.Justified), 40);
            // Placeholder text; OnHurryUp replaces it with the hurry-up text before the banner is
            // ever shown.
            this.text.Text = LanguageManager.Texts["LEVEL_UP"];
            this.text.Diffuse = Barrage.GameUtils.Template.GameTemplate.TitleColor;

            this.textItem = new Item(this.text);
            this.addElement(this.textItem);

            this.Motion.Translation = new Vector3(0, Camera2D.PseudoBackBufferHeight * -0.15f, 0);

            this.isVisible = false;
        }

        private void OnHurryUp()
        {
            this.isVisible = true;
            this.showTime = this.stage.Timer.TotalTime;
            // Tilts the splat by a small random angle around the screen axis, so each showing
            // looks slightly different.
            this.splatItem.Motion.Rotation = Quaternion.CreateFromAxisAngle(
                Vector3.UnitZ,
                GameMath.Random.NextFloat(-0.1f, 0.1f));

            this.text.Text = LanguageManager.Texts["HURRY_UP"];
        }

        protected override void DoUpdate()
        {
            if (GameManager.CurrentGame.IsTimed)
            {
                long timeLeft = GameManager.CurrentGame.TimeLeft;

                // Fires only on the frame the value passes from above 10000 ms to 10000 ms or
                // less; going from 10001 to 9990 triggers, while staying below 10000 does not
                // trigger again.
                if (timeLeft <= 10000 && this.lastTimeLeft > 10000)
                {
                    this.OnHurryUp();
                }

                this.lastTimeLeft = timeLeft;
            }

            if (this.isVisible)
            {
                // The pop-in lasts 125 ms; after that the scales hold at 2 for the splat and 1 for
                // the node.
                if (this.stage.Timer.TotalTime - this.showTime > 125)
                {
                    this.splatItem.Motion.Scale = new Vector3(2f);
                    this.Motion.Scale = Vector3.One;
                }
                else
                {
                    // At 50 ms after showing, the factor is 50 / 125 = 0.4 between the start
                    // scales (3 and 1.25) and the rest scales.
                    this.splatItem.Motion.Scale = new Vector3(GameMath.Interpolate(3f, 2f, (float)(this.stage.Timer.TotalTime - this.showTime) / 125f));
                    this.Motion.Scale = new Vector3(GameMath.Interpolate(1.25f, 1f, (float)(this.stage.Timer.TotalTime - this.showTime) / 125f));
                }

                // The banner stays up for 2000 ms of stage time, and then the flag is cleared.
                if (this.stage.Timer.TotalTime - this.showTime > 2000)
                {
                    this.isVisible = false;
                }
            }

            this.Visible = this.isVisible && this.stage.IsInPlayableState;

            base.DoUpdate();
        }

        public override void Dispose()
        {
            if (this.stage != null)
            {
                this.stage = null;
            }

            base.Dispose();
        }
    }
}

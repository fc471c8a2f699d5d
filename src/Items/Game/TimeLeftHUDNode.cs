/*
 * Shows a mm:ss clock on the HUD, counting down in timed games and up otherwise. In timed games,
 * each new second within the last ten plays a tick and makes the digits flash every half second.
 * The whole element fades out when the stage is not playable and dims when the game camera reports
 * that it overlaps something. The new opacity is applied as alpha to both the clock background and
 * the text each frame.
 */
namespace AvatarBump.Items.Game
{
    using AvatarBump.Logic;
    using AvatarBump.Logic.Mode;
    using Barrage;
    using Barrage.Audios;
    using Barrage.Elements.Cameras;
    using Barrage.Global;
    using Barrage.Meshes;
    using Barrage.Meshes.Text;
    using Barrage.Textures;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    internal class TimeLeftHUDNode : Item
    {
        private Stage stage;
        /// <summary>
        /// Starts at -1 so the first update always rewrites the text.
        /// </summary>
        private int lastSeconds = -1;
        /// <summary>
        /// Current alpha, eased toward the target on every frame.
        /// </summary>
        private float opacity = 0f;
        private Sized2DRectangleMesh bgRectangle;
        private TextMesh timeleftText;
        private SimpleAudio clockTick;

        public TimeLeftHUDNode(Stage stage)
        {
            this.stage = stage;

            this.bgRectangle = new Sized2DRectangleMesh(new Vector2(60, 70), TextureManager.Textures["HUD/Clock"]);
            this.addMesh(this.bgRectangle);

            this.bgRectangle.Offset = new Vector2(-70, -5);
            this.timeleftText = new TextMesh(AvatarBump.Template.ExtendedGameTemplate.HUDFont,
                                             new TextDrawProperties(1f, new Vector2(-35f, 0f), HorizontalAlignment.Left));
            this.timeleftText.Text = "0";
            this.timeleftText.Diffuse = new Color(255, 255, 255);
            this.addMesh(this.timeleftText);

            Vector3 translation = Vector3.Zero;
            translation.X = 0;
            translation.Y = Camera2D.PseudoBackBufferHeight * 0.34f;
            this.Motion.Translation = translation;

            this.clockTick = new SimpleAudio(SoundEffectManager.SoundEffects["ClockTick"]);
        }

        protected override void DoUpdate()
        {
            int seconds = 0;

            if (GameManager.CurrentGame.IsTimed)
            {
                long timeLeft = GameManager.CurrentGame.TimeLeft;
                // Rounds up to whole seconds: 9001 ms shows 10, 9000 ms shows 9 and 0 ms shows 0.
                seconds = (int)((timeLeft + 999) / 1000);

                // Ticks once per second change, only for the last 10 seconds.
                if (seconds != this.lastSeconds && seconds <= 10)
                {
                    this.clockTick.Start();
                }

                if (seconds <= 10)
                {
                    // Switches colour every 500 ms: 9400 / 500 = 18 is even, so white; 9600 / 500
                    // = 19 is odd, so light red.
                    this.timeleftText.Diffuse = (timeLeft / 500) % 2 == 0 ? Color.White : AvatarBump.Template.ExtendedGameTemplate.LightRed;
                }
                else
                {
                    this.timeleftText.Diffuse = Color.White;
                }
            }
            else
            {
                // Untimed games show the elapsed stage time, rounded up the same way.
                seconds = (int)((GameManager.CurrentGame.Stage.Timer.TotalTime + 999) / 1000);
            }

            if (seconds != this.lastSeconds)
            {
                this.lastSeconds = seconds;
                // Formats minutes and seconds with two digits each: 75 seconds becomes "01:15".
                this.timeleftText.Text = string.Format("{0:00}:{1:00}", this.lastSeconds / 60, this.lastSeconds % 60);
            }

            float targetOpacity = 1f;

            if (!this.stage.IsInPlayableState)
            {
                targetOpacity = 0f;
            }
            else if (GameCamera.Instance != null &&
                    GameCamera.Instance.CheckGUICollision(
                        new Vector2(this.Motion.Translation.X, this.Motion.Translation.Y),
                        new Vector2(128, 100),
                        Barrage.Scene.CurrentInstance.Camera))
            {
                targetOpacity = 0.45f;
            }

            // Eases the opacity instead of jumping, so fades and dimming happen over several
            // frames.
            this.opacity = GameMath.Damping(this.opacity, targetOpacity, 0.8f);

            // Keeps each colour but replaces its alpha with the current opacity.
            this.bgRectangle.FirstMaterial.Diffuse = new Color(this.bgRectangle.FirstMaterial.Diffuse, this.opacity);
            this.timeleftText.FirstMaterial.Diffuse = new Color(this.timeleftText.FirstMaterial.Diffuse, this.opacity);

            base.DoUpdate();
        }
    }
}

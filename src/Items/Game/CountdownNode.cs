/*
 * Draws the pre-round countdown and the "GO" banner over a splat sprite, and plays a sound as each
 * number appears. It is driven once per frame through DoUpdate, which reads the stage's state,
 * countdown time and timer, and which decides visibility, text and a pop-in scale. The first sound
 * is not played from DoUpdate but by a handler subscribed to the stage's start event in the
 * constructor. Dispose removes that subscription and disposes the sounds.
 */
namespace AvatarBump.Items.Game
{
    using AvatarBump.Logic;
    using Barrage;
    using Barrage.Audios;
    using Barrage.Elements;
    using Barrage.Global;
    using Barrage.Meshes;
    using Barrage.Meshes.Text;
    using Barrage.Textures;
    using Microsoft.Xna.Framework;

    internal class CountdownNode : Node
    {
        private Stage stage;
        private TextMesh text;
        private Item textItem, splatItem;
        /// <summary>
        /// Rest and peak splat scales; each new number starts near maxSplatScale and settles at
        /// minSplatScale.
        /// </summary>
        private float minSplatScale = 1.5f, maxSplatScale = 4f;
        /// <summary>
        /// Indexed by seconds left: slot 0 is played by OnStageStart, and slots 1 to 3 are played
        /// as the countdown reaches 1, 2 and 3.
        /// </summary>
        private SimpleAudio[] countdownAudios;

        /// <summary>
        /// Starts at a value the countdown never produces, so the first Starting frame always sets
        /// the text and may play a sound.
        /// </summary>
        private int lastSecondsLeft = -2;

        public CountdownNode(Stage stage)
        {
            Sized2DRectangleMesh splatMesh = new Sized2DRectangleMesh(
                new Vector2(96, 96),
                TextureManager.Textures["HUD/Countdown_Splat"]);

            this.splatItem = new Item(splatMesh);
            this.splatItem.Motion.Translation = new Vector3(0, 15, 0);
            this.addElement(this.splatItem);

            this.stage = stage;
            this.text = new TextMesh(
                Barrage.GameUtils.Template.GameTemplate.TitleFont,
                new TextDrawProperties(1f, Vector2.Zero, HorizontalAlignment.Justified), 5);
            this.text.Diffuse = Barrage.GameUtils.Template.GameTemplate.TitleColor;
            this.text.Offset = new Vector2(0, 10);

            this.textItem = new Item(this.text);
            this.addElement(this.textItem);

            this.countdownAudios = new SimpleAudio[4];
            this.countdownAudios[0] = new SimpleAudio(SoundEffectManager.SoundEffects["Countdown0"]);
            this.countdownAudios[1] = new SimpleAudio(SoundEffectManager.SoundEffects["Countdown321"]);
            this.countdownAudios[2] = new SimpleAudio(SoundEffectManager.SoundEffects["Countdown321"]);
            this.countdownAudios[3] = new SimpleAudio(SoundEffectManager.SoundEffects["Countdown321"]);

            // Keeps a reference from the stage back to this node until Dispose removes it.
            stage.OnStageStart += new Stage.StageHandler(OnStageStart);
        }

        private void OnStageStart(Stage stage)
        {
            this.countdownAudios[0].Start();
        }

        protected override void DoUpdate()
        {
            if (this.stage.StageState == StageState.Starting)
            {
                long timeLeft = this.stage.CountdownTimeLeft;
                // Rounds up to whole seconds: 2400 ms gives 2 + 1 = 3, and 2999 ms also gives 3,
                // so the shown number drops exactly on each 1000 ms boundary.
                int secondsLeft = (int)(timeLeft / 1000) + 1;

                // Earlier seconds of a longer countdown run with the node hidden, but the audio
                // check below still applies.
                this.Visible = secondsLeft <= 3;

                // The text and the sound change only once per second, not on every frame.
                if (secondsLeft != this.lastSecondsLeft)
                {
                    text.Text = secondsLeft.ToString();
                    this.lastSecondsLeft = secondsLeft;

                    // Seconds above 3 have no sound slot and stay silent.
                    if (this.lastSecondsLeft < this.countdownAudios.Length)
                    {
                        this.countdownAudios[this.lastSecondsLeft].Start();
                    }
                }

                // Time into the current second, counted down: 900 means the number has just
                // appeared and 400 means it has been shown for 600 ms.
                uint milisecondsLeft = (uint)(timeLeft % 1000);

                // After the first 250 ms of a second the splat and the node hold their rest
                // scales.
                if (milisecondsLeft < 750)
                {
                    this.splatItem.Motion.Scale = new Vector3(this.minSplatScale);
                    this.Motion.Scale = Vector3.One;
                }
                else
                {
                    // The factor runs from 0 to 1 over those first 250 ms: at 900 ms left it is
                    // (1000 - 900) / 250 = 0.4, partway from the peak scales (4 and 2) toward the
                    // rest scales (1.5 and 1).
                    this.splatItem.Motion.Scale = new Vector3(GameMath.Interpolate(this.maxSplatScale, this.minSplatScale, (float)(1000 - milisecondsLeft) / 250f));
                    this.Motion.Scale = new Vector3(GameMath.Interpolate(2f, 1f, (float)(1000 - milisecondsLeft) / 250f));
                }
            }
            else if (this.stage.IsInPlayableState && this.stage.Timer.TotalTime <= 1000)
            {
                long t = this.stage.Timer.TotalTime;

                if (t > 250)
                {
                    this.splatItem.Motion.Scale = new Vector3(this.minSplatScale);
                    this.Motion.Scale = Vector3.One;
                }
                else
                {
                    this.splatItem.Motion.Scale = new Vector3(GameMath.Interpolate(this.maxSplatScale, this.minSplatScale, t / 250f));
                    this.Motion.Scale = new Vector3(GameMath.Interpolate(2f, 1f, t / 250f));
                }

                this.text.Text = Barrage.Language.LanguageManager.Texts["GO"];
                this.Visible = true;
            }
            else
            {
                // In every other state, such as after the first second of play, the node is
                // hidden.
                this.Visible = false;
            }

            base.DoUpdate();
        }

        public override void Dispose()
        {
            if (this.stage != null)
            {
                // A new delegate over the same target and method compares equal to the one that
                // was added, so this removes the constructor's subscription.
                this.stage.OnStageStart -= new Stage.StageHandler(OnStageStart);
                this.stage = null;
            }

            if (this.countdownAudios != null)
            {
                for (int i = 0; i < this.countdownAudios.Length; i++)
                {
                    this.countdownAudios[i].Dispose();
                }

                this.countdownAudios = null;
            }

            base.Dispose();
        }
    }
}

/*
 * Builds and runs the arcade game-over screen: a title banner over a tilted splat, a second
 * centred title, and a score chart of left-aligned labels paired with right-aligned values. Show
 * must be called when the screen appears. It stamps the show time, plays the game-over sound and
 * fills the chart from the current ArcadeGameData and the stage timer. DoUpdate times a two-phase
 * reveal from that stamp: three seconds of the world-ranking banner, then the game-over banner
 * with the chart. Only after that delay does it pass button presses to OnConfirm subscribers. The
 * world-ranking row exists only in solo arcade mode.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Barrage;
using Barrage.Audios;
using Barrage.Elements;
using Barrage.Global;
using Barrage.GUI.Controls;
using Barrage.Input;
using Barrage.Language;
using Barrage.Meshes;
using Barrage.Meshes.Text;
using Barrage.Textures;
using Barrage.GameUtils.Meshes;
using AvatarBump.Scenes;
using AvatarBump.Logic.Mode.Arcade;
using AvatarBump.Logic.Mode;
using AvatarBump.Scores;
using AvatarBump.Logic;
using Barrage.GameUtils.Template;
using GameTemplate = Barrage.GameUtils.Template.GameTemplate;

namespace AvatarBump.Items.Game
{
    class ArcadeResultsNode : Node
    {
        public ArcadeResultsNode(Stage stage)
            : base()
        {
            this.stage = stage;

            gameOverNode = new Node();

            splatItem = new Item(new Sized2DRectangleMesh(new Vector2(275, 64), TextureManager.Textures["GUI/Menu_SelectedItem"]));
            // The splat gets a random tilt between -0.1 and 0.1 radians about the screen axis, so
            // it lands at a slightly different angle each time the node is built.
            splatItem.Motion.Rotation = Quaternion.CreateFromAxisAngle(Vector3.UnitZ, GameMath.Random.NextFloat(-0.1f, 0.1f));
            gameOverNode.addElement(splatItem);

            stageFinished = new TextMesh(GameTemplate.TitleFont, new TextDrawProperties(1, Vector2.Zero, HorizontalAlignment.Center), 40);
            stageFinished.Diffuse = GameTemplate.TitleColor;
            // This text is only a starting value; DoUpdate rewrites it every frame to match the
            // current phase.
            stageFinished.Text = LanguageExtender.Translate("GAME_OVER_TITLE");

            gameOverNode.Motion.Translation = new Vector3(0, 250, 0);
            gameOverNode.addElement(new Item(stageFinished));
            gameOverNode.Visible = false;

            addElement(gameOverNode);

            finishPlaceNode = new Node();

            finishPlace = new TextMesh(GameTemplate.TitleFont, new TextDrawProperties(1, Vector2.Zero, HorizontalAlignment.Center), 40);
            finishPlace.Diffuse = GameTemplate.TitleColor;

            finishPlaceNode.Motion.Translation = new Vector3(0, 0, 0);
            finishPlaceNode.addElement(new Item(finishPlace));

            addElement(finishPlaceNode);

            scoreChartItem = new Item();

            // The chart background is 600 wide. Labels start at x = -275 and values end at x =
            // 275, so each pair spans the rectangle. Rows step down by 50, from y = 165.
            HUDRectangle r = new HUDRectangle(new Vector2(600, 400));
            scoreChartItem.addMesh(r);

            TextMesh t;

            t = new TextMesh(GameTemplate.StandardFont, new TextDrawProperties(1, new Vector2(-275, 165), HorizontalAlignment.Left), 40);
            t.Text = LanguageExtender.Translate("ELAPSED_TIME");
            scoreChartItem.addMesh(t);

            t = new TextMesh(GameTemplate.StandardFont, new TextDrawProperties(1, new Vector2(-275, 115), HorizontalAlignment.Left), 40);
            t.Text = LanguageExtender.Translate("POTS_PUSHED_OUT");
            scoreChartItem.addMesh(t);

            t = new TextMesh(GameTemplate.StandardFont, new TextDrawProperties(1, new Vector2(-275, 65), HorizontalAlignment.Left), 40);
            t.Text = LanguageExtender.Translate("MAX_LEVEL");
            scoreChartItem.addMesh(t);

            t = new TextMesh(GameTemplate.StandardFont, new TextDrawProperties(1, new Vector2(-275, 15), HorizontalAlignment.Left), 40);
            t.Text = LanguageExtender.Translate("LIVES_LOST");
            scoreChartItem.addMesh(t);

            // The game mode is read here, once. In other modes the worldRanking field stays null,
            // and Show relies on that to skip the ranking row.
            if (GameManager.GameMode == GameMode.ArcadeSolo)
            {
                t = new TextMesh(GameTemplate.StandardFont, new TextDrawProperties(1, new Vector2(-275, -35), HorizontalAlignment.Left), 40);
                t.Text = LanguageExtender.Translate("WORLD_RANKING");
                scoreChartItem.addMesh(t);
            }

            // The score row stays at y = -85 in every mode, so outside solo arcade there is an
            // empty gap at y = -35 where the ranking row would be.
            t = new TextMesh(GameTemplate.StandardFont, new TextDrawProperties(1, new Vector2(-275, -85), HorizontalAlignment.Left), 40);
            t.Text = LanguageExtender.Translate("SCORE");
            t.Diffuse = GameTemplate.DialogTitleColor;
            scoreChartItem.addMesh(t);

            elapsedTime = new TextMesh(GameTemplate.StandardFont, new TextDrawProperties(1, new Vector2(275, 165), HorizontalAlignment.Right), 40);
            scoreChartItem.addMesh(elapsedTime);

            pushedPots = new TextMesh(GameTemplate.StandardFont, new TextDrawProperties(1, new Vector2(275, 115), HorizontalAlignment.Right), 40);
            scoreChartItem.addMesh(pushedPots);

            maxLevel = new TextMesh(GameTemplate.StandardFont, new TextDrawProperties(1, new Vector2(275, 65), HorizontalAlignment.Right), 40);
            scoreChartItem.addMesh(maxLevel);

            livesLost = new TextMesh(GameTemplate.StandardFont, new TextDrawProperties(1, new Vector2(275, 15), HorizontalAlignment.Right), 40);
            scoreChartItem.addMesh(livesLost);

            if (GameManager.GameMode == GameMode.ArcadeSolo)
            {
                worldRanking = new TextMesh(GameTemplate.StandardFont, new TextDrawProperties(1, new Vector2(275, -35), HorizontalAlignment.Right), 40);
                scoreChartItem.addMesh(worldRanking);
            }

            score = new TextMesh(GameTemplate.StandardFont, new TextDrawProperties(1, new Vector2(275, -85), HorizontalAlignment.Right), 50);
            score.Diffuse = GameTemplate.DialogTitleColor;
            scoreChartItem.addMesh(score);

            // This text is filled by Show and kept transparent by DoUpdate until input is
            // accepted.
            buttonsText = new TextMesh(GameTemplate.StandardFont, new TextDrawProperties(1, new Vector2(275, -150), HorizontalAlignment.Right), 40);
            scoreChartItem.addMesh(buttonsText);

            // The whole chart is shifted 50 units down, on top of the row offsets above.
            scoreChartItem.Motion.Translation = new Vector3(0, - 50, 0);
            addElement(scoreChartItem);
            scoreChartItem.Visible = false;
            
            gameOverAudio = new SimpleAudio(SoundEffectManager.SoundEffects["GameOver"]);
        }

        public void Show()
        {
            // showTime is the reference for all of DoUpdate's timing. If the node is updated while
            // visible before Show runs, the delays count from timer zero.
            showTime = Timer.DefaultTimer.TotalTime;

            gameOverAudio.Start();

            finishPlace.Text = LanguageExtender.Translate("GAME_OVER_TITLE");

            // The explicit cast throws InvalidCastException if the current game is not an
            // ArcadeGameData, so this screen only works for arcade games.
            ArcadeGameData arcadeGame = (ArcadeGameData)GameManager.CurrentGame;

            score.Text = GameMath.LongToString(arcadeGame.Score.Score, "#,0");

            pushedPots.Text = GameMath.UIntToString(arcadeGame.IAPotsPushedOut, "#,0");

            // The code treats the stage timer as milliseconds. Dividing by 1000 gives whole
            // seconds, and negative values are clamped to zero. For example, 125400 becomes 125 s
            // and is shown as "02:05". Minutes are not capped, so 6000 s shows as "100:00".
            long time = stage.Timer.TotalTime / 1000;

            time = Math.Max(0, time);
            // The format pattern goes through Translate, so a language table can change how
            // minutes and seconds are laid out.
            elapsedTime.Text = string.Format(LanguageExtender.Translate("{0:00}:{1:00}"), time / 60, time % 60);

            livesLost.Text = GameMath.UIntToString(arcadeGame.LivesLost, "#,0");

            maxLevel.Text = GameMath.UIntToString(arcadeGame.CurrentLevel);

            // worldRanking is non-null only when the node was built in ArcadeSolo mode.
            if (worldRanking != null)
            {
                // In trial mode the ranking service is not asked, and a translated notice is shown
                // instead.
                if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode)
                {
                    worldRanking.Text = LanguageExtender.Translate("TRIAL_MODE");
                }
                else
                {
                    // One is added to the position returned for this score, so a returned 0 is
                    // shown as 1 followed by its ordinal suffix.
                    int position = GameP2PScoreManager.Instance.PositionForScore(arcadeGame.Score.Score) + 1;
                    worldRanking.Text = GameMath.IntToString(position, "#,0") + GameMath.OrdinalFor(position);
                }
            }

            // The hint text must stay in step with the buttons that DoUpdate handles. Solo arcade
            // adds a third hint for notifying friends, to match the ButtonY branch.
            if (GameManager.GameMode == GameMode.ArcadeSolo)
            {
                buttonsText.Text = string.Format("{0} {1}   {2} {3}   {4} {5}",
                    ButtonInstructions.ButtonToCharacter(ButtonInstructions.InstructionsButtons.Back), LanguageExtender.Translate("RETRY"),
                    ButtonInstructions.ButtonToCharacter(ButtonInstructions.InstructionsButtons.Cancel), LanguageExtender.Translate("EXIT"),
                    ButtonInstructions.ButtonToCharacter(ButtonInstructions.InstructionsButtons.ItemAction3), LanguageExtender.Translate("NOTIFY_FRIENDS_SHORT"));
            }
            else
            {
                buttonsText.Text = string.Format("{0} {1}   {2} {3}",
                    ButtonInstructions.ButtonToCharacter(ButtonInstructions.InstructionsButtons.Back), LanguageExtender.Translate("RETRY"),
                    ButtonInstructions.ButtonToCharacter(ButtonInstructions.InstructionsButtons.Cancel), LanguageExtender.Translate("EXIT"));
            }
        }

        protected override void DoUpdate()
        {
            if (Visible)
            {
                long totalTime = Timer.DefaultTimer.TotalTime;

                // This 3000 ms delay splits the two phases and also gates input.
                uint startDelay = 3000;

                // Second phase: the game-over banner and the score chart replace the second title.
                if (totalTime - showTime > startDelay)
                {
                    // Arcade Finished. Reset screen to Game Over mode.

                    stageFinished.Text = LanguageExtender.Translate("GAME_OVER_TITLE");

                    gameOverNode.Visible = true;
                    scoreChartItem.Visible = true;
                    finishPlaceNode.Visible = false;

                    // Each phase opens with a 125 ms pop. The splat goes from 3 to 2 and the
                    // banner from 1.25 to 1, driven by the fraction of that window already passed.
                    // Dividing by 125f keeps the long difference from being cut to an integer;
                    // 62.5 ms into the phase gives 0.5.
                    if (totalTime - showTime > startDelay + 125)
                    {
                        splatItem.Motion.Scale = new Vector3(2);
                        gameOverNode.Motion.Scale = Vector3.One;
                    }
                    else
                    {
                        splatItem.Motion.Scale = new Vector3(GameMath.Interpolate(3, 2, (totalTime - (showTime + startDelay)) / 125f));
                        gameOverNode.Motion.Scale = new Vector3(GameMath.Interpolate(1.25f, 1, (totalTime - (showTime + startDelay)) / 125f));
                    }
                }
                else
                {
                    // Arcade Finished World Ranking.

                    stageFinished.Text = LanguageExtender.Translate("WORLD_RANKING_TITLE");

                    gameOverNode.Visible = true;
                    scoreChartItem.Visible = false;
                    finishPlaceNode.Visible = true;

                    // The same 125 ms pop as in the second phase, measured from showTime. The
                    // second title also shrinks from 2 to 1.
                    if (totalTime - showTime > 125)
                    {
                        finishPlaceNode.Motion.Scale = Vector3.One;
                        splatItem.Motion.Scale = new Vector3(2);
                        gameOverNode.Motion.Scale = Vector3.One;
                    }
                    else
                    {
                        finishPlaceNode.Motion.Scale = new Vector3(GameMath.Interpolate(2, 1, (totalTime - showTime) / 125f));
                        splatItem.Motion.Scale = new Vector3(GameMath.Interpolate(3, 2, (totalTime - showTime) / 125f));
                        gameOverNode.Motion.Scale = new Vector3(GameMath.Interpolate(1.25f, 1, (totalTime - showTime) / 125f));
                    }
                }

                // Input and visible hints begin at the same moment the second phase starts.
                if (Timer.DefaultTimer.TotalTime > showTime + startDelay)
                {
                    buttonsText.Diffuse = Color.White;

                    // Button presses are ignored while nothing is subscribed to OnConfirm.
                    if (onConfirm != null)
                    {
                        // B and A are checked separately, so if both are pressed in one frame,
                        // subscribers receive Continue and then Retry.
                        if (Controls.ButtonB())
                        {
                            onConfirm(AvatarBump.Scenes.HUDScene.EFinishAction.Continue);
                        }

                        if (Controls.ButtonA())
                        {
                            onConfirm(AvatarBump.Scenes.HUDScene.EFinishAction.Retry);
                        }

                        // Here the mode is read again at update time, not taken from how the node
                        // was built.
                        if (GameManager.GameMode == GameMode.ArcadeSolo)
                        {
                            PlayerIndex player = PlayerIndex.One;

                            // player starts as PlayerIndex.One and is passed by reference.
                            // Whatever value it holds after the call is the player whose scores
                            // are notified.
                            if (Controls.ButtonY(ref player))
                            {
                                GameP2PScoreManager.Instance.NotifyScores(player);
                            }
                        }
                    }
                }
                else
                {
                    // Before the delay the hints are fully transparent, so players never see
                    // prompts for buttons that do nothing yet.
                    buttonsText.Diffuse = Color.TransparentWhite;
                }
            }

            base.DoUpdate();
        }

        public delegate void FinishConfirmation(AvatarBump.Scenes.HUDScene.EFinishAction action);
        /// <summary>
        /// The event's add and remove go to the private onConfirm field, which DoUpdate invokes
        /// directly.
        /// </summary>
        public event FinishConfirmation OnConfirm
        {
            add
            {
                onConfirm += value;
            }
            remove
            {
                onConfirm -= value;
            }
        }

        public override void Dispose()
        {
            if (gameOverAudio != null)
            {
                gameOverAudio.Dispose();
            }

            // Setting the audio to null after disposing it means a second Dispose call skips the
            // audio step.
            gameOverAudio = null;

            base.Dispose();
        }

        private TextMesh score;
        private TextMesh elapsedTime;
        private TextMesh pushedPots;
        private TextMesh maxLevel;
        private TextMesh livesLost;
        private TextMesh worldRanking;

        /// <summary>
        /// This banner title switches between the world-ranking and game-over titles, depending on
        /// the phase.
        /// </summary>
        private TextMesh stageFinished;

        private TextMesh buttonsText;

        private SimpleAudio gameOverAudio;
        private AvatarBump.Logic.Stage stage;
        private Node gameOverNode;

        private Item splatItem;

        private Node finishPlaceNode;

        private Item scoreChartItem;
        private TextMesh finishPlace;

        private FinishConfirmation onConfirm;

        /// <summary>
        /// Show time in default-timer units, compared against the 3000 ms delay and the 125 ms
        /// animations.
        /// </summary>
        private long showTime;
    }
}

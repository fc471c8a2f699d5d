/*
 * Runs the end-of-game results screen. A title pops in at the centre, and after three seconds it
 * moves up and one of two score charts appears with its own button hints. Show() resets the view,
 * stamps the start time, plays the game-over sound and, for versus games, fills the round and
 * cumulative chart nodes with one ResultsItem per ranked player. DoUpdate then drives the timed
 * sequence from the default timer and raises OnConfirm with the chosen action. The first accepted
 * A press switches from the round chart to the totals, a later A on the totals raises Continue,
 * and B raises Exit once the delay has passed.
 */
using System.Collections.Generic;
using Barrage.Elements;
using Barrage.Elements.Cameras;
using Barrage.GameUtils.Template;
using Barrage.Language;
using Barrage.Meshes.Text;
using Microsoft.Xna.Framework;
using Barrage.Input;
using static Barrage.GUI.Controls.ButtonInstructions;
using Barrage.Audios;
using Barrage.Global;
using Barrage.Paths.NPaths;
using AvatarBump.Scenes;
using Barrage.GameUtils.Items;
using AvatarBump.Logic;
using AvatarBump.Logic.Mode;
using AvatarBump.Logic.Mode.Versus;
using AvatarBump.Logic.Mode.Arcade;
using Barrage.Audios.Backgrounds;
using Barrage.GameUtils.Logic.Network;
using static Barrage.GameUtils.Logic.ScoreManager;
using Barrage.IO.Storage.OnlineProfile;
using AvatarBump.Scores;
using Barrage;

namespace AvatarBump.Items.Game
{
    class ResultsNode : Node
    {
        /// <summary>
        /// Handlers receive the action the player chose on this screen.
        /// </summary>
        public delegate void FinishConfirmation(HUDScene.EFinishAction action);

        ButtonInstructionsNode roundButtonsText;
        ButtonInstructionsNode totalButtonsText;

        SimpleAudio gameOverAudio;
        Stage stage;
        Node gameOverNode;
        Node roundScoreChartItem, globalScoreChartItem;
        TextMesh gameOver;

        /// <summary>
        /// Input is read only while a handler is attached. Without one, the screen never switches
        /// to totals or confirms.
        /// </summary>
        public event FinishConfirmation OnConfirm;
        /// <summary>
        /// showTime is stamped by Show(), and showGlobalsTime when the view switches to totals.
        /// Both are compared against the default timer in milliseconds.
        /// </summary>
        long showTime, showGlobalsTime;
        bool showingGlobals;

        public ResultsNode(Stage stage)
        {
            this.stage = stage;

            // The title lives in its own node so it can be moved and scaled as a unit.
            this.gameOverNode = new Node();
            this.gameOver = new TextMesh(GameTemplate.TitleFont, new TextDrawProperties(1, Vector2.Zero, HorizontalAlignment.Center),
                40);
            this.gameOver.Diffuse = GameTemplate.TitleColor;
            this.gameOverNode.Motion.Translation = new Vector3(0, 0, 0);
            this.gameOverNode.addElement(new Item(gameOver));
            this.addElement(gameOverNode);

            // Both chart nodes start empty and hidden. Show() fills them, and DoUpdate decides
            // which one is visible.
            this.roundScoreChartItem = new Node();

            this.globalScoreChartItem = new Node();

            this.roundButtonsText = new ButtonInstructionsNode();
            this.addElement(roundButtonsText);

            this.totalButtonsText = new ButtonInstructionsNode();
            this.addElement(totalButtonsText);

            this.roundScoreChartItem.Visible = false;
            this.globalScoreChartItem.Visible = false;
            this.addElement(roundScoreChartItem);
            this.addElement(globalScoreChartItem);

            gameOverAudio = new SimpleAudio(SoundEffectManager.SoundEffects["GameOver"]);
        }

        public void Show()
        {
            // Every Show() starts on the round chart, and the timing restarts from this moment.
            showingGlobals = false;
            this.Visible = true;
            this.showTime = Barrage.Global.Timer.DefaultTimer.TotalTime;
            this.gameOverAudio.Start();

            GameData currentGame = AvatarBump.Logic.Mode.GameManager.CurrentGame;
            GameConfig config = AvatarBump.Logic.Mode.GameManager.CurrentConfig;

            this.gameOver.Text = LanguageExtender.Translate("GAME_OVER_TITLE");

            VersusGameData vsGameData = currentGame as VersusGameData;
            if (vsGameData != null)
            {
                List<ScoreData> sortedScores = new List<ScoreData>();
                vsGameData.Scores.GetSortedScores(sortedScores);
                // Centres the column around y = 0. The first row is at (count - 1) * 60 and each
                // later row is 120 lower, so three players sit at 120, 0 and -120.
                float y = (sortedScores.Count - 1) * 60;

                for (int i = 0; i < sortedScores.Count; i++)
                {
                    ScoreData data = sortedScores[i];

                    // PlayerIndex has only four values, so ids of 4 and above are skipped. Rank
                    // and position still use i, so a skipped entry leaves its row empty.
                    if (data.PlayerId >= 4)
                        continue;
                    ResultsItem item = new ResultsItem();
                    item.SetPlayerData((PlayerIndex)data.PlayerId, vsGameData.Scores.GetScoreText(data.PlayerId), (uint)i);
                    item.Motion.Translation = new Vector3(0, y - 120 * i, 0);
                    roundScoreChartItem.addElement(item);
                }
                // The cumulative chart is built the same way from the persistent total scores.
                vsGameData.PersistentData.TotalScores.GetSortedScores(sortedScores);
                y = (sortedScores.Count - 1) * 60;

                for (int i = 0; i < sortedScores.Count; i++)
                {
                    ScoreData data = sortedScores[i];

                    if (data.PlayerId >= 4)
                        continue;
                    ResultsItem item = new ResultsItem();
                    item.SetPlayerData((PlayerIndex)data.PlayerId, vsGameData.PersistentData.TotalScores.GetScoreText(data.PlayerId), (uint)i);
                    item.Motion.Translation = new Vector3(0, y - 120 * i, 0);
                    globalScoreChartItem.addElement(item);
                }
            }
            // The round view offers Continue and Exit, and the totals view offers Next game and
            // Exit. In both views, A and B map to the same actions in DoUpdate.
            List<KeyValuePair<InstructionsButtons, string>> buttonText = new List<KeyValuePair<InstructionsButtons, string>>(2);
            buttonText.Add(new KeyValuePair<InstructionsButtons, string>(InstructionsButtons.A, LanguageExtender.Translate("CONTINUE")));
            buttonText.Add(new KeyValuePair<InstructionsButtons, string>(InstructionsButtons.B, LanguageExtender.Translate("EXIT")));
            this.roundButtonsText.SetInstructions(buttonText);
            buttonText.Clear();
            buttonText.Add(new KeyValuePair<InstructionsButtons, string>(InstructionsButtons.A, LanguageExtender.Translate("NEXT_GAME")));
            buttonText.Add(new KeyValuePair<InstructionsButtons, string>(InstructionsButtons.B, LanguageExtender.Translate("EXIT")));
            this.totalButtonsText.SetInstructions(buttonText);
        }

        protected override void DoUpdate()
        {
            if (this.Visible == true)
            {
                long t = Barrage.Global.Timer.DefaultTimer.TotalTime;
                // The title shows alone at the centre for 3000 ms before the charts and buttons
                // appear.
                uint delayMs = 3000;

                if (t - this.showTime > delayMs)
                {
                    // After the delay, the title moves up to 0.4 of the pseudo height and its text
                    // switches to the title of the current chart.
                    this.gameOverNode.Motion.Translation = new Vector3(0, Camera2D.PseudoBackBufferHeight * 0.4f, 0);

                    if (showingGlobals)
                    {
                        this.roundScoreChartItem.Visible = false;
                        this.globalScoreChartItem.Visible = true;
                        gameOver.Text=LanguageManager.Texts["TOTAL_RESULTS_TITLE"];
                    }
                    else
                    {
                        this.roundScoreChartItem.Visible = true;
                        this.globalScoreChartItem.Visible = false;
                        gameOver.Text = LanguageManager.Texts["ROUND_RESULTS_TITLE"];
                    }

                    this.gameOverNode.Visible = true;

                    // The title pops again over 125 ms, scaling from 1.25 down to 1. The
                    // interpolation fraction is (t - showTime - delay) / 125, for example 0.5 at
                    // 62.5 ms.
                    if (t - this.showTime > delayMs + 125)
                        this.gameOverNode.Motion.Scale = Vector3.One;
                    else
                        this.gameOverNode.Motion.Scale = new Vector3(GameMath.Interpolate(1.25f, 1, (t - (this.showTime + delayMs)) / 125f));
                }
                else
                {
                    // During the delay, both charts stay hidden and the title is centred with the
                    // same 125 ms pop measured from Show().
                    this.roundScoreChartItem.Visible = false;
                    this.globalScoreChartItem.Visible = false;

                    this.gameOverNode.Motion.Translation = Vector3.Zero;
                    this.gameOverNode.Visible = true;
                    if (t - this.showTime > 125)
                        this.gameOverNode.Motion.Scale = Vector3.One;
                    else
                        this.gameOverNode.Motion.Scale = new Vector3(GameMath.Interpolate(1.25f, 1, (t - this.showTime) / 125f));
                }

                // Button hints and input handling start only after the intro delay.
                if (Barrage.Global.Timer.DefaultTimer.TotalTime > this.showTime + delayMs)
                {
                    if (showingGlobals)
                    {
                        this.totalButtonsText.Visible = true;
                        this.roundButtonsText.Visible = false;
                    }
                    else
                    {
                        this.roundButtonsText.Visible = true;
                        this.totalButtonsText.Visible = false;
                    }

                    if (OnConfirm != null)
                    {
                        // B exits from either view. A is checked afterwards in the same update, so
                        // both can act on one frame.
                        if (Controls.ButtonB())
                            OnConfirm(HUDScene.EFinishAction.Exit);

                        if (Controls.ButtonA())
                        {
                            if(showingGlobals)
                            {
                                // The totals view needs 1000 ms after the switch, so the A press
                                // that opened it cannot also continue.
                                if(Barrage.Global.Timer.DefaultTimer.TotalTime>showGlobalsTime+1000)
                                    OnConfirm(HUDScene.EFinishAction.Continue);
                            }
                            else if(Barrage.Global.Timer.DefaultTimer.TotalTime>showTime + delayMs + 1000)
                            {
                                // The round view accepts A only 1000 ms after the delay, which is
                                // 4000 ms after Show().
                                showGlobalsTime = Barrage.Global.Timer.DefaultTimer.TotalTime;
                                showingGlobals = true;
                            }
                        }
                        // player starts as One and is passed by ref to ButtonY. The resulting
                        // value is handed to NotifyScores.
                        PlayerIndex player = PlayerIndex.One;
                        if (Controls.ButtonY(ref player))
                            GameP2PScoreManager.Instance.NotifyScores(player);
                    }
                }
                else
                {
                    // Both hint sets stay hidden during the intro.
                    this.roundButtonsText.Visible = false;
                    this.totalButtonsText.Visible = false;
                }
            }
            base.DoUpdate();
        }

        public override void Dispose()
        {
            // The reference is nulled after disposal, so a second Dispose call skips the audio.
            if (gameOverAudio != null)
                gameOverAudio.Dispose();
            this.gameOverAudio = null;
            base.Dispose();
        }
    }
}

/*
 * Loading screen node shown while a StageLoader works, with an info panel at the top and a
 * blinking status line below it. In arcade solo with a stored best entry, the panel shows the
 * player's best score, level and world ranking; otherwise it shows the current game's mode title
 * and short description. The status text is rewritten only when the loader's state changes:
 * Loading shows a wait message, and Finished shows a press-A prompt when NeedsUserConfirm is set
 * and the wait message otherwise.
 */
using System;
using Barrage;
using Barrage.Motions;
using Barrage.Meshes;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Barrage.Language;
using Barrage.GameUtils.Meshes;
using Barrage.Input;
using Barrage.Meshes.Text;
using Barrage.GameUtils.Template.Controls;
using Barrage.GameUtils.Template;
using Microsoft.Xna.Framework;
using Barrage.GUI.Controls;
using Barrage.Elements;
using AvatarBump.Logic;
using Barrage.Global;
using AvatarBump.Scores;
using AvatarBump.Logic.Mode;
using Barrage.Global.Timing;
using Barrage.Task_System.Tasks;

namespace AvatarBump.Template.Controls
{
    class StageLoaderNode : Node
    {
        private StageLoader loader;
        private TextMesh loadingText;
        /// <summary>
        /// State seen on the previous update. It starts at ELoadState's default value, so if the
        /// loader already reports that value on the first update, no status text is set until the
        /// state changes.
        /// </summary>
        private ELoadState lastState;

        public StageLoaderNode(StageLoader loader)
        {
            this.loader = loader;

            Item topInfo = new Item();
            HUDRectangle tiBg = new HUDRectangle(new Vector2(420, 250));
            topInfo.addMesh(tiBg);

            TextMesh topInformation = new TextMesh(GameTemplate.StandardFont,
                new TextDrawProperties(1, new Vector2(0, 100), HorizontalAlignment.Center), 40);
            topInformation.FirstMaterial.Diffuse = GameTemplate.DialogTitleColor;
            topInfo.addMesh(topInformation);

            TextBoxMesh topDescription = new TextBoxMesh(GameTemplate.StandardFont,
                new TextBoxDrawProperties(HorizontalAlignment.Left, new Vector2(380, 165), 1, VerticalAlignment.Center,
                new Vector2(0, -10)));

            // Only arcade solo has a single player whose stored best entry can be shown; every
            // other mode uses the current game's title and short description.
            if (GameManager.GameMode == AvatarBump.Logic.Mode.GameMode.ArcadeSolo)
            {
                AvatarBump.Logic.Mode.Arcade.Solo.SoloGameConfig sgc = 
                    GameManager.CurrentConfig as AvatarBump.Logic.Mode.Arcade.Solo.SoloGameConfig;
                uint rank;
                // The as-cast yields null both when no entry comes back and when it is not a
                // GameHighscore, and either way the mode text is shown instead.
                GameHighscore gh = GameP2PScoreManager.Instance.BestEntry(sgc.PlayerIndex, out rank) as GameHighscore;
                if (gh != null)
                {
                    topInformation.Text = LanguageManager.Texts["YOUR_BEST_SCORE"];
                    
                    string rankString;

                    if (Guide.IsTrialMode)
                    {
                        rankString = LanguageExtender.Translate("TRIAL_MODE");
                    }
                    else
                    {
                        // The value shown is rank + 1, so a returned rank of 0 appears as 1; the
                        // "#,0" format adds group separators, so 1233 appears as 1,234.
                        rankString = GameMath.UIntToString(rank + 1, "#,0");
                    }

                    // The three lines are joined with newlines into the description box.
                    topDescription.Text = string.Format(LanguageExtender.Translate("BEST_SCORE: {0}"), 
                        gh.Score.ToString("#,0")) + "\n" + 
                        string.Format(LanguageExtender.Translate("LEVEL: {0}"), gh.MaxLevel) + "\n" + 
                        string.Format(LanguageExtender.Translate("WORLD_RANKING: {0}"), rankString);
                }
                else
                {
                    topInformation.Text = GameManager.CurrentGame.ModeTitle;
                    topDescription.Text = GameManager.CurrentGame.ModeShortDescription;
                }
            }
            else
            {
                topInformation.Text = GameManager.CurrentGame.ModeTitle;
                topDescription.Text = GameManager.CurrentGame.ModeShortDescription;
            }

            topInfo.addMesh(topDescription);

            this.addElement(topInfo);

            Item loadingItem = new Item();
            loadingText = new TextMesh(GameTemplate.StandardFont,
                new TextDrawProperties(1, Vector2.Zero, HorizontalAlignment.Center), 40);
            loadingItem.addMesh(loadingText);

            // The status line sits 150 units below the node's centre.
            loadingItem.Motion.Translation = new Vector3(0, -150, 0);
            this.addElement(loadingItem);
        }

        protected override void DoUpdate()
        {
            ELoadState LoadState = loader.LoadState;

            if (LoadState != lastState)
            {
                // States other than Loading and Finished leave the text as it was.
                switch (loader.LoadState)
                {
                    case ELoadState.Loading:
                        loadingText.Text = LanguageExtender.Translate("LOADING_PLEASE_WAIT");
                    break;
                    
                    case ELoadState.Finished:
                    {
                        if (loader.NeedsUserConfirm)
                            loadingText.Text = String.Format(LanguageExtender.Translate("PRESS_{0}_TO_CONTINUE"),
                                    ButtonInstructions.ButtonToCharacter(ButtonInstructions.InstructionsButtons.A));
                        else
                            loadingText.Text = LanguageExtender.Translate("LOADING_PLEASE_WAIT");
                        break;
                    }
                }
            }
            lastState = LoadState;

            // TotalTime is cut into 500-unit slots, and the text is transparent in every third
            // slot: TotalTime 1200 gives slot 2, which is white, while 1600 gives slot 3, which is
            // 0 mod 3 and transparent.
            loadingText.FirstMaterial.Diffuse = ((int)(Timer.DefaultTimer.TotalTime / 500) % 3) == 0 ? Color.TransparentWhite : Color.White;

            base.DoUpdate();
        }
    }
}

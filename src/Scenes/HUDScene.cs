/*
 * A 2D overlay drawn above a running stage, whose contents depend on the current game mode. Arcade
 * modes get a single arcade HUD. Versus gets a score item for each player pot, plus time-left and
 * hurry-up items. Every mode gets the countdown and the start button. ShowResults adds the
 * matching results node and forwards its confirmation through OnFinishConfirm, so listeners learn
 * whether to retry, continue or exit.
 */
using Barrage.Scenes;
using AvatarBump.Logic;
using AvatarBump.Items.Game;
using AvatarBump.Logic.Mode;
using Barrage;
using Barrage.Elements.Cameras;

namespace AvatarBump.Scenes
{
    class HUDScene : Scene2D
    {
        public const uint GameEndLingerTime = 3000;

        public enum EFinishAction
        {
            Retry = 0,
            Continue,
            Exit
        }

        /// <summary>
        /// Handlers get the action that the player picked on the results screen.
        /// </summary>
        public delegate void FinishConfirmation(EFinishAction action);
        public event FinishConfirmation OnFinishConfirm;

        protected Stage stage;

        public HUDScene(Stage stage)
        {
            this.stage = stage;
            Camera = new StaticCamera2D();

            switch (GameManager.GameMode)
            {
                case GameMode.ArcadeSolo:
                case GameMode.ArcadeCoop:
                    Add(new ArcadeHUDNode(stage));
                    break;
                case GameMode.Versus:
                    foreach (Pot p in stage.Pots)
                    {
                        // Only player-owned pots get a score display; other pots in the stage are
                        // skipped.
                        PlayerPot pp = p as PlayerPot;
                        if (pp != null)
                            Add(new ScoreItem(stage, pp.Owner));
                    }

                    Add(new TimeLeftHUDNode(stage));
                    Add(new HurryUpItem(stage));
                    break;
            }

            Add(new CountdownNode(stage));
            Add(new StartButton(stage));
        }

        protected void InvokeFinishConfirm(EFinishAction action)
        {
            // The null check covers the case where nobody has subscribed yet.
            if (OnFinishConfirm != null)
                OnFinishConfirm(action);
        }

        private void OnConfirm(EFinishAction action)
        {
            InvokeFinishConfirm(action);
        }

        /// <summary>
        /// For modes that are not listed, nothing is added and no confirmation will ever fire.
        /// </summary>
        public void ShowResults()
        {
            switch (GameManager.GameMode)
            {
                case GameMode.ArcadeSolo:
                case GameMode.ArcadeCoop:
                    ArcadeResultsNode ran = new ArcadeResultsNode(stage);
                    // The results node's confirmation goes through OnConfirm to this scene's own
                    // event.
                    ran.OnConfirm += new ArcadeResultsNode.FinishConfirmation(OnConfirm);
                    ran.Show();
                    Add(ran);
                    return;

                case GameMode.Versus:
                    ResultsNode rn = new ResultsNode(stage);
                    rn.OnConfirm += new ResultsNode.FinishConfirmation(OnConfirm);
                    rn.Show();
                    Add(rn);
                    return;
            }
        }
    }
}

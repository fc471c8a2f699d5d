/*
 * Runs a fox versus mode, in which one fox item sits on the stage and the pot holding it gains
 * score continuously. StageLoaded hooks the fall and pick-up events and places the item at the
 * origin. Picking the item up removes it from the stage and makes that pot the fox. If the fox pot
 * falls, the item goes back to the origin. Update adds the timer's last interval to the holder's
 * score, and the constructor installs a formatter for those scores.
 */
using Barrage.Global;
using Barrage.Language;
using Microsoft.Xna.Framework;

namespace AvatarBump.Logic.Mode.Versus.VersusModes
{
    class FoxVersusMode:VersusGameModeData
    {
        #region Events
        public delegate void PassFoxHandler(Pot newFox);
        public event PassFoxHandler OnPassFox;
        /// <summary>
        /// OnFoxLost passes the pot that lost the fox, despite the delegate's parameter name.
        /// </summary>
        public event PassFoxHandler OnFoxLost;
        #endregion

        DummyItem foxItem;
        Pot currentFoxPot;

        public FoxVersusMode(VersusGameData data)
            : base(data)
        {
            // Replaces the score formatter so every score in this game shows in the fox format.
            data.Scores.ScoreToStringFunc = ScoreToString;
        }

        public override void StageLoaded(Stage stage)
        {
            stage.OnPotFall += OnPotFall;
            stage.OnDummyItemPickedUp += OnDummyItemPickedUp;
            
            foxItem = new DummyItem();
            stage.AddDummy(foxItem, Vector2.Zero);
        }
        
        public override string ModeDescription
        {
            get { return LanguageManager.Texts["FOX_INTRODUCTION"]; }
        }

        public override string ModeShortDescription
        {
            get { return LanguageManager.Texts["FOX_SHORT_INTRODUCTION"]; }
        }

        public override string ModeTitle
        {
            get { return LanguageManager.Texts["FOX_TITLE"]; }
        }

        public DummyItem FoxItem
        {
            get { return foxItem; }
        }

        public Pot FoxPot
        {
            get { return currentFoxPot; }
        }

        void OnDummyItemPickedUp(Stage s, Pot pot, DummyItem dummy)
        {
            currentFoxPot = pot;
            s.RemoveDummyItem(foxItem, true);
            if (OnPassFox != null)
                OnPassFox(pot);
        }

        void OnPotFall(Stage s, Pot p)
        {
            // Only the holder's fall matters; other falls leave the fox in place.
            if (p == currentFoxPot)
            {
                currentFoxPot = null;
                s.AddDummy(foxItem, Vector2.Zero);
                if (OnFoxLost != null)
                    OnFoxLost(p);
            }
        }

        private string ScoreToString(long score)
        {
            // Example: a stored score of 12340 becomes 12.34 and shows as 12.3.
            return GameMath.FloatToString(((float)score) / 1000.0f, "0.0");
        }

        public override void Update()
        {
            base.Update();
            // No score accrues while the fox lies on the stage unheld.
            if (currentFoxPot != null)
            {
                versusData.Scores.Scores[currentFoxPot.Id].AddScore(versusData.Stage.Timer.LastInterval);
            }
        }
    }
}

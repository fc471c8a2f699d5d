/*
 * Versus mode where pots score by picking up a single dummy item and lose a point by falling.
 * StageLoaded hooks the stage's fall and pickup events and places one dummy at the origin. A
 * pickup adds a point, moves the dummy to a random spot and raises OnGetPoints. A fall subtracts a
 * point, never going below zero, and raises OnLosePoints.
 */
using System;
using System.Linq;
using Barrage.Language;
using Microsoft.Xna.Framework;
using Barrage.Script;
using Barrage.GameUtils.Script.AI;

namespace AvatarBump.Logic.Mode.Versus.VersusModes
{
    class CatcherVersusMode : VersusGameModeData
    {
        public delegate void CatcherHandler(Pot pot);

        public event CatcherHandler OnGetPoints;
        public event CatcherHandler OnLosePoints;

        /// <summary>
        /// Null until StageLoaded runs; exposed through CatcherItem.
        /// </summary>
        DummyItem catcherItem;

        public CatcherVersusMode(VersusGameData data)
            : base(data)
        {
        }

        public override void StageLoaded(Stage stage)
        {
            stage.OnPotFall += this.OnPotFall;
            stage.OnDummyItemPickedUp += OnDummyItemPickedUp;
            catcherItem = new DummyItem();
            stage.AddDummy(catcherItem, Vector2.Zero);
        }

        public override string ModeDescription { get { return Barrage.Language.LanguageManager.Texts["CATCHER_INTRODUCTION"]; } }

        public override string ModeShortDescription
        {
            get { return Barrage.Language.LanguageManager.Texts["CATCHER_SHORT_INTRODUCTION"]; }
        }

        public override string ModeTitle { get { return Barrage.Language.LanguageManager.Texts["CATCHER_TITLE"]; } }

        void OnDummyItemPickedUp(Stage s, Pot pot, DummyItem dummy)
        {
            versusData.Scores.Scores[pot.Id].AddScore(1);
            // If no random position is found, the dummy is put back at the origin so it stays
            // reachable.
            if (!s.SetItemRandomPosition(dummy, false))
                dummy.SetPosition(Vector2.Zero);
            if (OnGetPoints != null)
                OnGetPoints(pot);
        }

        private void OnPotFall(Stage s, Pot p)
        {
            long score = versusData.Scores.Scores[p.Id].Score;
            // Floors the score at zero: a score of 3 becomes 2, and 0 stays 0.
            versusData.Scores.Scores[p.Id].SetScore(Math.Max(0, score - 1));
            if (OnLosePoints != null)
                OnLosePoints(p);
        }

        public DummyItem CatcherItem { get { return catcherItem; } }
    }
}

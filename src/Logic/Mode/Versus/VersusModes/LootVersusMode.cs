/*
 * Runs the Loot versus mode, in which pots score by picking up loot items and drop half their
 * points as loot when they fall. StageLoaded subscribes to the stage's fall and pickup events,
 * gives each pot the starting points, and fills a pool with one loot item per point handed out. A
 * pickup adds a point and returns the item to the pool; a fall pops items from the pool and
 * scatters them onto the stage. Listeners are told of gains and losses through two events.
 */
namespace AvatarBump.Logic.Mode.Versus.VersusModes
{
    using System.Collections.Generic;
    using Barrage.Language;

    internal class LootVersusMode : VersusGameModeData
    {
        /// <summary>
        /// Pool of loot items not currently on the stage. While scores change only through these
        /// handlers, its size equals the total of all scores, because each point gained pushes an
        /// item and each point lost pops one.
        /// </summary>
        private Stack<DummyItem> lootItems = new Stack<DummyItem>();

        public LootVersusMode(VersusGameData data)
            : base(data)
        {
        }

        public event LootHandler OnGetPoints;
        public event LootHandler OnLosePoints;

        public override void StageLoaded(Stage stage)
        {
            stage.OnPotFall += new Stage.PotHandler(OnPotFall);
            stage.OnDummyItemPickedUp += new Stage.DummyItemPotHandler(OnDummyItemPickedUp);

            // A fresh pool for each loaded stage, sized Pots.Count times the starting points: 4
            // pots with 5 starting points gives 20 items.
            this.lootItems = new Stack<DummyItem>();

            for (int i = 0; i < stage.Pots.Count; i++)
            {
                for (int j = 0; j < GameGlobals.Loot_StartingPoints; j++)
                {
                    this.lootItems.Push(new DummyItem());
                }

                this.versusData.Scores.Scores[stage.Pots[i].Id].SetScore(GameGlobals.Loot_StartingPoints);
            }
        }

        #region Overrides (GameModeData)

        /// <summary>
        /// Returns a descriptive text (multi-line) about the GameMode
        /// </summary>
        public override string ModeDescription
        {
            get
            {
                return LanguageManager.Texts["LOOT_INTRODUCTION"];
            }
        }

        /// <summary>
        /// Returns a short description about the GameMode
        /// </summary>
        public override string ModeShortDescription
        {
            get { return LanguageManager.Texts["LOOT_SHORT_INTRODUCTION"]; }
        }

        /// <summary>
        /// Returns the title of the GameMode
        /// </summary>
        public override string ModeTitle
        {
            get { return LanguageManager.Texts["LOOT_TITLE"]; }
        }

        #endregion Overrides (GameModeData)

        private void OnDummyItemPickedUp(Stage s, Pot pot, DummyItem dummy)
        {
            this.versusData.Scores.Scores[pot.Id].AddScore(1);
            // The item is taken off the stage before it is put back into the pool.
            s.RemoveDummyItem(dummy, true);
            this.lootItems.Push(dummy);

            // When no random spot is found, the item is placed at the origin instead.
            if (!s.SetItemRandomPosition(dummy, false))
            {
                dummy.SetPosition(Microsoft.Xna.Framework.Vector2.Zero);
            }

            if (this.OnGetPoints != null)
            {
                this.OnGetPoints(pot);
            }
        }

        private void OnPotFall(Stage s, Pot p)
        {
            long points = this.versusData.Scores.Scores[p.Id].Score;
            // Integer halving keeps the smaller half: 7 points keeps 3, and 7 - 3 = 4 items are
            // dropped.
            long pots = points / 2;
            this.versusData.Scores.Scores[p.Id].SetScore(pots);

            for (int i = 0; i < (points - pots); i++)
            {
                DummyItem item = this.lootItems.Pop();
                // Each dropped item is added at the origin and then moved to a random spot when
                // one is available.
                s.AddDummy(item, Microsoft.Xna.Framework.Vector2.Zero);

                if (!s.SetItemRandomPosition(item, false))
                {
                    item.SetPosition(Microsoft.Xna.Framework.Vector2.Zero);
                }
            }

            if (this.OnLosePoints != null)
            {
                this.OnLosePoints(p);
            }
        }

        public delegate void LootHandler(Pot pot);
    }
}

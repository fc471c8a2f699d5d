/*
 * Tracks a whole versus match made of several rounds. It builds the list of round modes from the
 * configured playlist, and it keeps a total score with one point per round won. DoPrepareNextRound
 * creates the round data for the next mode in the list. RoundEnded must follow each round: it
 * awards the points and moves the round counter on, which is what Finished checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.GamerServices;
using Barrage.GameUtils.Logic;

namespace AvatarBump.Logic.Mode.Versus
{
    class VersusPersistentGameData : PersistentGameData
    {
        public VersusGameConfig VersusConfig
        {
            get
            {
                return (VersusGameConfig)Config;
            }
        }

        private ScoreManager totalScores;
        public ScoreManager TotalScores
        {
            get
            {
                return totalScores;
            }
        }

        /// <summary>
        /// Mode for each round, built once from the playlist; its length decides how many rounds
        /// are played.
        /// </summary>
        private List<VersusGameMode> modes;

        public VersusPersistentGameData(VersusGameConfig config)
            :base(config)
        {
            totalScores = new ScoreManager(config.PlayerIds);
            modes = PlayListManager.PlayLists[(int)config.PlayList].CreateList(config.RoundCount);
        }

        /// <summary>
        /// Counts finished rounds and also serves as the index of the next mode in the modes list.
        /// </summary>
        private int roundsPlayed;

        public bool Finished
        {
            get
            {
                return roundsPlayed >= modes.Count;
            }
        }

        protected override GameData DoPrepareNextRound()
        {
            // Indexes modes with roundsPlayed, so this should only run while Finished is false.
            return new VersusGameData(this, modes[roundsPlayed]);
        }

        public override void RoundEnded()
        {
            VersusGameData data = (VersusGameData)CurrentGame;
            List<ScoreManager.ScoreData> scores = new List<ScoreManager.ScoreData>(data.Scores.Scores.Count);
            data.Scores.GetSortedScores(scores);

            // The first sorted entry is taken as the top score, and every player tied with it gets
            // one point. Example: round scores 5, 5, 3 give the two players on 5 one point each.
            // An empty score list awards nothing.
            if (scores.Count > 0)
            {
                long maxScore = scores[0].Score;
                int i = 0;
                while (i < scores.Count && scores[i].Score == maxScore)
                {
                    totalScores.Scores[scores[i++].PlayerId].AddScore(1);
                }
            }

            roundsPlayed++;
        }
    }
}

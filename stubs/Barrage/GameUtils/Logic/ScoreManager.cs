// Stand-in for the engine's score managers: one score, and a score per player id with sorting,
// places and text.
using System.Collections.Generic;

namespace Barrage.GameUtils.Logic
{
    public class SingleScoreManager
    {
        public long Score { get; private set; }

        public void AddScore(long amount) { Score += amount; }
        public void SetScore(long value) { Score = value; }
    }

    public class ScoreManager
    {
        public struct ScoreData
        {
            public uint PlayerId;
            public long Score;
        }

        public delegate string ScoreToString(long score);

        private readonly List<uint> playerIds;

        public ScoreManager(List<uint> playerIds)
        {
            this.playerIds = new List<uint>(playerIds);
            Scores = new Dictionary<uint, SingleScoreManager>();
            foreach (uint id in playerIds)
                Scores[id] = new SingleScoreManager();
        }

        public Dictionary<uint, SingleScoreManager> Scores { get; private set; }
        public ScoreToString ScoreToStringFunc { get; set; }

        /// <summary>
        /// Fills the list with every player's score, highest first; ties keep the players' order.
        /// </summary>
        public void GetSortedScores(List<ScoreData> sorted)
        {
            sorted.Clear();
            foreach (uint id in playerIds)
                sorted.Add(new ScoreData { PlayerId = id, Score = Scores[id].Score });
            List<ScoreData> stable = new List<ScoreData>(sorted);
            sorted.Sort((a, b) => a.Score != b.Score ? b.Score.CompareTo(a.Score) : stable.IndexOf(a).CompareTo(stable.IndexOf(b)));
        }

        public long GetScore(uint playerId)
        {
            SingleScoreManager score;
            return Scores.TryGetValue(playerId, out score) ? score.Score : 0;
        }

        public string GetScoreText(uint playerId)
        {
            long score = GetScore(playerId);
            return ScoreToStringFunc != null ? ScoreToStringFunc(score) : score.ToString();
        }

        /// <summary>
        /// Zero-based place of the player: the number of players with a higher score; -1 if unknown.
        /// </summary>
        public int GetPosition(uint playerId)
        {
            if (!Scores.ContainsKey(playerId)) return -1;
            long score = GetScore(playerId);
            int place = 0;
            foreach (SingleScoreManager other in Scores.Values)
                if (other.Score > score) place++;
            return place;
        }
    }
}

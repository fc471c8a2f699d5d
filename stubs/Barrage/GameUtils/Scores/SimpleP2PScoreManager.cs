// Stand-in for the engine's peer-to-peer high score manager. There are no network peers: the local
// scores are kept in storage (highscores.txt, one encoded entry a line, read back by the first
// Update) and the world and friends lists hold the local entries.
using System.Collections.Generic;
using System.IO;
using System.Text;
using Barrage.GameUtils.Storage;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;

namespace Barrage.GameUtils.Scores
{
    public abstract class SimpleP2PScoreManager
    {
        private const string FILE = "highscores.txt";
        private const int CAPACITY = 100;

        private readonly List<Highscore> scores = new List<Highscore>();
        private bool loaded;

        protected SimpleP2PScoreManager(NetworkSessionProperties identifier) { }

        protected abstract Highscore CreateEmptyHighScore();

        protected virtual void HighscoreRemoved(Highscore highscore) { }

        public virtual string NotifyMessage(SimpleHighscore highScore, uint worldPosition) { return ""; }

        public List<Highscore> LocalAggregateHighscores { get { return scores; } }
        public List<Highscore> AggregateHighscores { get { return scores; } }

        public void Update()
        {
            if (loaded) return;
            loaded = true;
            StorageManager.Instance.Exec(Load, null, StorageManager.IOType.Read);
        }

        private void Load(StorageContainer container, object parameters)
        {
            string path = Path.Combine(container.Path, FILE);
            if (!File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path))
            {
                SimpleHighscore entry = CreateEmptyHighScore() as SimpleHighscore;
                if (entry != null && entry.Decode(line))
                    Insert(entry);
                else if (entry != null)
                    HighscoreRemoved(entry);
            }
        }

        private void Save(StorageContainer container, object parameters)
        {
            StringBuilder text = new StringBuilder();
            foreach (SimpleHighscore entry in scores)
            {
                entry.Encode(text);
                text.AppendLine();
            }
            File.WriteAllText(Path.Combine(container.Path, FILE), text.ToString());
        }

        private void Insert(SimpleHighscore entry)
        {
            // After every entry as high or higher, so the older of two equal scores stays first.
            int position = PositionForScore(entry.Score - 1);
            scores.Insert(position, entry);
            while (scores.Count > CAPACITY)
            {
                HighscoreRemoved(scores[scores.Count - 1]);
                scores.RemoveAt(scores.Count - 1);
            }
        }

        public void SetNewScore(SimpleHighscore entry)
        {
            Update();
            Insert(entry);
            StorageManager.Instance.Post(Save, null, StorageManager.IOType.Write, StorageManager.IOPriority.High);
        }

        /// <summary>
        /// Zero-based place of a score, kept or not: the number of entries that are higher.
        /// </summary>
        public int PositionForScore(long score)
        {
            int position = 0;
            while (position < scores.Count && ((SimpleHighscore)scores[position]).Score > score)
                position++;
            return position;
        }

        /// <summary>
        /// The best entry of the pad's player, with its zero-based rank; null when there is none.
        /// </summary>
        public Highscore BestEntry(PlayerIndex player, out uint rank)
        {
            string name = Player.Player.GetPlayerName(player);
            for (int i = 0; i < scores.Count; i++)
            {
                if ((string)((SimpleHighscore)scores[i]).Gamer == name)
                {
                    rank = (uint)i;
                    return scores[i];
                }
            }
            rank = 0;
            return null;
        }

        public int GetHighscores<T>(List<T> list, bool global) where T : Highscore
        {
            list.Clear();
            foreach (Highscore entry in scores)
                if (entry is T) list.Add((T)entry);
            return list.Count;
        }

        public int GetFriendHighScores<T>(List<T> list, PlayerIndex player) where T : Highscore
        {
            return GetHighscores(list, false);
        }

        /// <summary>
        /// Would send the player's best score to friends; with no network, the message is shown.
        /// </summary>
        public void NotifyScores(PlayerIndex player)
        {
            uint rank;
            SimpleHighscore best = BestEntry(player, out rank) as SimpleHighscore;
            if (best != null)
                Barrage.Global.ConsoleScreen.WriteLine("[notify] " + NotifyMessage(best, rank));
        }
    }
}

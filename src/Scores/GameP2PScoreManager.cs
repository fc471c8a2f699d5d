/*
 * Manages this game's peer-to-peer highscores, storing them as GameHighscore entries. Instance
 * lazily creates a single manager with a null session identifier. Entries are taken from a
 * GameHighscore pool sized to 10000 and returned to it when the base class removes them.
 * SetNewScore builds a local entry from a player's name, score, level and the current time, and
 * NotifyMessage formats the announcement for a placed score.
 */
using System;
using Barrage.GameUtils.Scores;
using Barrage.Language;
using Barrage.Global;
using Barrage.GameUtils.Logic;
using Microsoft.Xna.Framework.Net;
using Barrage.GameUtils.Player;
using Microsoft.Xna.Framework;

namespace AvatarBump.Scores
{
    class GameP2PScoreManager:SimpleP2PScoreManager
    {
        static GameP2PScoreManager instance = null;

        public static GameP2PScoreManager Instance
        {
            get
            {
                if (instance == null)
                    instance = new GameP2PScoreManager(null);
                return instance;
            }
        }

        public void SetNewScore(PlayerIndex player, long score, uint maxLevel)
        {
            SetNewScore(new GameHighscore(Barrage.GameUtils.Player.Player.GetPlayerName(player), score, DateTime.Now, maxLevel, true));
        }

        public override string NotifyMessage(SimpleHighscore highScore, uint worldPosition)
        {
            GameHighscore gh = highScore as GameHighscore;
            // Entries that aren't GameHighscore produce an empty message.
            if (gh == null) return "";
            // worldPosition is zero-based, so position 0 shows as 1. The format receives the
            // score, the level and that position, in that order.
            return String.Format(LanguageManager.Texts["SCORE_NOTIFY_{0}_{1}_{2}"], GameMath.LongToString(gh.Score, "#,0"), GameMath.UIntToString(gh.MaxLevel), GameMath.UIntToString(worldPosition+1, "#,0"));
        }

        protected GameP2PScoreManager(NetworkSessionProperties identifier)
            : base(identifier)
        {
            Pool<GameHighscore>.SetCapacity(10000);
        }

        protected override Highscore CreateEmptyHighScore()
        {
            return Pool<GameHighscore>.Fetch();
        }

        protected override void HighscoreRemoved(Highscore hs)
        {
            GameHighscore gh = hs as GameHighscore;
            // Only GameHighscore entries are returned to the pool.
            if (gh != null)
                Pool<GameHighscore>.Insert(gh);
        }
    }
}

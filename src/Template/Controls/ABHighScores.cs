/*
 * GUI selector that lists high scores five per page and uses options 0, 1 and 2 to switch between
 * local, world and friends scores. When the selector raises its event, SendEvent reloads scores
 * from GameP2PScoreManager into a reused list and resets to page 0. GetEntries, PageCount and
 * BaseItem then describe the current page. HighScoresCreator builds the control from a layout XML
 * node.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Barrage.GUI;
using Barrage.GUI.Controls.GroupControls;
using System.Xml;
using Barrage.Global;
using Barrage.Language;
using Microsoft.Xna.Framework;
using Barrage.GUI.Controls;
using Barrage.Input;
using Barrage.GameUtils.Scores;
using AvatarBump.Scores;
using Barrage.GameUtils.Player;

namespace AvatarBump.Template.Controls
{
    class HighScores: Selector
    {
        public const string Type = "HighScores";

        const int EntriesPerPage = 5;

        public override string ControlType
        {
            get { return Type; }
        }

        int currentPage;

        public int CurrentPage
        {
            get { return currentPage; }
            set { currentPage = value; }
        }

        /// <summary>
        /// Reused buffer returned by GetEntries. Callers get the same list object each time, and
        /// the next call clears it.
        /// </summary>
        List<GameHighscore> scoreList= new List<GameHighscore>(EntriesPerPage);

        public bool IsGlobal
        {
            get { return CurrentOption == 1; }
        }

        /// <summary>
        /// The loops use scoreCount, not scores.Count, as the number of valid entries loaded by the
        /// score manager.
        /// </summary>
        List<GameHighscore> scores;
        int scoreCount;

        public HighScores(Layout layout):
            base(layout)
        {
            // The capacity is the larger of the local and aggregate highscore counts. Fill selects
            // friends before the first load.
            scores = new List<GameHighscore>(Math.Max(GameP2PScoreManager.Instance.LocalAggregateHighscores.Count, GameP2PScoreManager.Instance.AggregateHighscores.Count));
            Fill();
            updateData();
        }

        public override void  parseXml(XmlNode xn)
        {
            base.parseXml(xn);
            // Turns wraparound off after the XML is read, overriding any value it set.
            Loop = false;
        }

        public List<GameHighscore> GetEntries()
        {
            scoreList.Clear();

            // Starts at the first entry of the current page.
            for(int it= CurrentPage* EntriesPerPage; it < scoreCount; ++it)
            {
                scoreList.Add(scores[it]);
            }

            return scoreList;
        }

        void updateData()
        {
            // The friends option loads scores for the first active controller. With no active
            // controllers, scoreCount keeps its previous value.
            if (CurrentOption == 2)
            {
                List<Microsoft.Xna.Framework.PlayerIndex> playerIndices = Barrage.Input.Controls.PlayerIndices;

                if (playerIndices.Count > 0)
                {
                    PlayerIndex who = playerIndices[0];
                    scoreCount = GameP2PScoreManager.Instance.GetFriendHighScores(scores, who);
                }
            }
            else
            {
                // Options 0 and 1 both go to GetHighscores, with the flag true only for world.
                scoreCount = GameP2PScoreManager.Instance.GetHighscores(scores, CurrentOption == 1);
            }
            currentPage = 0;
        }

        public int PageCount
        {
            // Ceiling division with a minimum of one page: 0 scores give 1 page, 5 give 1, 6 give
            // 2.
            get { return Math.Max(1, (scoreCount + EntriesPerPage - 1) / EntriesPerPage);}
        }

        public int BaseItem
        {
            get { return currentPage * EntriesPerPage; }
        }

        /// <summary>
        /// Goes to the page of the first entry flagged local, or to page 0 if there is none. It
        /// calls base.SendEvent directly, which skips the override's updateData, since that would
        /// reset the page to 0.
        /// </summary>
        public void goToFirstLocal()
        {
            currentPage = 0;

            for (int it = 0; it < scoreCount; ++it)
            {
                GameHighscore score = scores[it];
                if (score.IsLocal)
                {
                    currentPage = it / EntriesPerPage;
                    break;
                }
            }

            
            base.SendEvent();
        }

        /// <summary>
        /// Works like goToFirstLocal but matches the player's name. For example, a match at index 7
        /// gives page 7/5 = 1.
        /// </summary>
        public void goToFirstResult( PlayerIndex index )
        {
            string gamer= Player.GetPlayerName(index);
            currentPage = 0;

            for (int it = 0; it < scoreCount; ++it)
            {
                GameHighscore score = scores[it];
                if (score.Gamer == gamer)
                {
                    currentPage = it / EntriesPerPage;
                    break;
                }
            }

            base.SendEvent();
        }

        /// <summary>
        /// Returns the first loaded entry with that gamer tag, or null. It is the best score only
        /// if the list is ordered best first.
        /// </summary>
        public GameHighscore bestScore(string gamertag)
        {
            for (int it = 0; it < scoreCount; ++it)
            {
                GameHighscore score = scores[it];
                if (score.Gamer == gamertag)
                {
                    return score;
                }
            }
            return null;
        }

        public void Fill()
        {
            options.Clear();
            options.Add(0, LanguageExtender.Translate("LOCAL"));
            options.Add(1, LanguageExtender.Translate("WORLD"));
            options.Add(2, LanguageExtender.Translate("FRIENDS"));
            // Sets the field directly, so friends becomes the starting source.
            currentOption = 2;
        }

        public void NotifyScores(PlayerIndex who)
        {
            GameP2PScoreManager.Instance.NotifyScores(who);
            
        }

        /// <summary>
        /// Reloads before notifying listeners, so handlers see the new data on page 0.
        /// </summary>
        protected override void SendEvent()
        {
            updateData();
            base.SendEvent();
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        
    }

    /// <summary>
    /// Lazily created single instance that builds a HighScores control from an XML node and applies
    /// that node's settings to it.
    /// </summary>
    public class HighScoresCreator : Barrage.GUI.Controls.IGroupControlCreator
    {
        private static HighScoresCreator instance= null;
        public static HighScoresCreator Instance
        {
            get
            {
                if (instance == null)
                    instance = new HighScoresCreator();
                return instance;
            }
        }
        

        public GroupControl ParseXml(XmlNode xn, Layout layout)
        {
            HighScores highScores = new HighScores(layout);
            highScores.parseXml(xn);

            return highScores;
        }
    }
}

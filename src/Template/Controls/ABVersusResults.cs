/*
 * Versus results screen control. It builds one entry per player from the persistent versus data,
 * holding the total score and pot selection, in the order of the sorted score list. Avatar
 * textures are attached afterwards by place. After a 1,000-unit delay from its first update, it
 * raises OnAccepted whenever Start, A or Back reads as pressed.
 */
using System;
using System.Collections.Generic;
using Barrage.Global;
using Barrage.GameUtils.Logic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Barrage.Elements.Cameras;
using Barrage.Collision;
using Barrage.Physics;
using Barrage.Meshes;
using AvatarBump.Logic;
using Barrage.GameUtils.Game;
using Barrage.GUI;
using Barrage.GUI.Controls;
using AvatarBump.Logic.Mode;
using AvatarBump.Logic.Mode.Versus;

namespace AvatarBump.Template.Controls
{
    public class ABVersusResults : InteractiveControl
    {
        #region PlayerResults class

        /// <summary>
        /// Holds one row of the results screen; avatarTexture stays null until setAvatarTexture
        /// fills it.
        /// </summary>
        public class PlayerResults
        {
            public long score;
            public PotSelection potSelection;
            public Texture2D avatarTexture;
        }

        #endregion

       
        public const int AVATAR_RECTANGLE_WIDTH = 200;
        public const int AVATAR_RECTANGLE_HEIGHT = 250;

        public const string Type = "VersusResults";

        private ABVersusResultsAcceptedHandler onAccepted;
        public event ABVersusResultsAcceptedHandler OnAccepted
        {
            add { onAccepted += value; }
            remove { onAccepted -= value; }
        }

        public override string ControlType
        {
            get { return Type; }
        }

        private List<PlayerResults> results;
        public List<PlayerResults> Results { get { return results; } }


        public ABVersusResults(Layout layout)
            : base(layout)
        {
            // The persistent data is cast to versus data. Each score's PlayerId is looked up in
            // Config.PlayerIds, and that index selects the matching entry in Config.PotSelections.
            VersusPersistentGameData versusData = GameManager.PersistentData as VersusPersistentGameData;
            List<ScoreManager.ScoreData> scores = new List<ScoreManager.ScoreData>();
            results = new List<PlayerResults>();
            versusData.TotalScores.GetSortedScores(scores);

            foreach (var avatar in scores)
            {
                PlayerResults result = new PlayerResults();
                PotSelection potSelection = versusData.Config.PotSelections[versusData.Config.PlayerIds.IndexOf(avatar.PlayerId)];
                result.potSelection = potSelection;
                result.score = avatar.Score;
                results.Add(result);
            }
        }


        /// <summary>
        /// playerPlace indexes Results, which follows the sorted score order, so 0 is the first
        /// entry of that list.
        /// </summary>
        public void setAvatarTexture(int playerPlace, Texture2D texture)
        {
            results[playerPlace].avatarTexture = texture;
        }




        long startTimer;
        public override void Update()
        {

            // A startTimer of 0 means the screen has not started yet; the first Update records the
            // current time as the start.
            if (startTimer == 0)
                startTimer = Timer.DefaultTimer.CurrentTotalTime;

            // Input is ignored until TotalTime passes the start by 1,000, so a press carried over
            // from the previous screen is not taken as acceptance.
            if (Timer.DefaultTimer.TotalTime > startTimer + 1000)
            {
                // The handler runs on each update in which any of these checks returns true; with
                // no subscriber, nothing happens.
                if (Barrage.Input.Controls.Start() || Barrage.Input.Controls.ButtonA() || Barrage.Input.Controls.Back())
                    if (onAccepted != null)
                        onAccepted();
            }
        }
    }
}

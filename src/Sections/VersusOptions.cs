/*
 * Holds the saved versus defaults: playlist index, round duration in milliseconds and round count.
 * It reads and writes them as integer attributes of an XML node.
 */
using Barrage;
using Barrage.Global;
using Barrage.GUI;
using Barrage.Input;
using Barrage.Items;
using Barrage.Global.Vertex;
using Barrage.Content;
using Barrage.GUI.Controls.GroupControls;
using Barrage.Language;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Xml;
using Barrage.Scores;
using Barrage.Render;
using Barrage.Render.MultiScene;
using Microsoft.Xna.Framework.GamerServices;
using AvatarBump.Logic;
using AvatarBump.Scores;

namespace AvatarBump.Sections
{
    struct VersusOptions
    {
        public int playlist, roundDuration, roundNumber;

        /// <summary>
        /// The argument is unused. This constructor gives playlist 0, the minimum round duration
        /// and 5 rounds, unlike the all-zero default(VersusOptions).
        /// </summary>
        public VersusOptions(int dummy)
        {
            this.playlist = 0;
            this.roundDuration = GameGlobals.RoundDuration_Min;
            this.roundNumber = 5;
        }

        public VersusOptions(int playlist, int roundDuration, int roundNumber)
        {
            this.playlist = playlist;
            this.roundDuration = roundDuration;
            this.roundNumber = roundNumber;
        }

        /// <summary>
        /// The third argument to each parse call matches the defaults constructor. The attribute
        /// names mix styles ("round_duration", "roundNumber"), and ToXml must write exactly the
        /// same names for a saved file to read back.
        /// </summary>
        public static VersusOptions FromXml(XmlNode xn)
        {
            return new VersusOptions(XmlHelper.ParseXMLIntAttribute(xn, "playlist", 0),
                XmlHelper.ParseXMLIntAttribute(xn, "round_duration", GameGlobals.RoundDuration_Min),
                    XmlHelper.ParseXMLIntAttribute(xn, "roundNumber", 5)
                   );
        }

        public void ToXml(XmlNode xn, XmlDocument xd)
        {
            XmlHelper.SetXMLIntAttribute(xn, "playlist", this.playlist, xd);
            XmlHelper.SetXMLIntAttribute(xn, "round_duration", this.roundDuration, xd);
            XmlHelper.SetXMLIntAttribute(xn, "roundNumber", this.roundNumber, xd);
        }
    }
}

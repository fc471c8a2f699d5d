/*
 * Describes the selectable backgrounds and loads their list from an XML content asset.
 * BackgroundManager's static constructor reads each element of that list into a BackgroundData
 * entry holding a name, light direction, light color and tint, then picks a random starting
 * position. RandomBG walks the list in a cycle from there. BackgroundData builds its content paths
 * from the name on demand, all through one static StringBuilder.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Barrage.ContentPipeline;
using Barrage.Global;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

using System.Xml;
using System.Text;

namespace AvatarBump.Logic
{
    /// <summary>
    /// Read-only description of one background: only the constructor sets its fields, and every
    /// path property is derived from the name.
    /// </summary>
    class BackgroundData
    {
        /// <summary>
        /// Background name.
        /// </summary>
        private string bgName;
        public string BGName { get { return bgName; } }

        /// <summary>
        /// Light direction.
        /// </summary>
        private Vector3 lightDirection;
        public Vector3 LightDirection { get { return lightDirection; } }
        
        /// <summary>
        /// Light color.
        /// </summary>
        private Color lightColor;
        public Color LightColor { get { return lightColor; } }

        /// <summary>
        /// Tint color.
        /// </summary>
        private Color tintColor;
        public Color TintColor { get { return tintColor; } }

        /// <summary>
        /// Path to the 3D model.
        /// </summary>
        public String ModelPath
        {
            get
            {
                // Resetting the shared builder keeps text from an earlier path out of this one,
                // and ToString returns a separate string, so later reuse of the builder leaves
                // returned paths intact. For the name Beach this yields Backgrounds/Beach/Beach,
                // without the Models/ prefix the other paths carry.
                sb.Length = 0;
                sb.Append("Backgrounds/");
                sb.Append(bgName);
                sb.Append("/");
                sb.Append(bgName);
                return sb.ToString();
            }
        }

        /// <summary>
        /// Path to the lightmap texture.
        /// </summary>
        public String LightmapPath
        {
            get
            {
                // For the name Beach this gives Models/Backgrounds/Beach/lightmap.
                sb.Length = 0;
                sb.Append("Models/");
                sb.Append("Backgrounds/");
                sb.Append(bgName);
                sb.Append("/lightmap");
                return sb.ToString();
            }

        }

        /// <summary>
        /// Underlying models' path.
        /// </summary>
        public String ModelFolder
        {
            get
            {
                // Ends with a slash, e.g. Models/Backgrounds/Beach/, so a file name can be
                // appended directly.
                sb.Length = 0;
                sb.Append("Models/");
                sb.Append("Backgrounds/");
                sb.Append(bgName);
                sb.Append("/");
                return sb.ToString();
            }
        }

        /// <summary>
        /// Path to the belt model (in the ModelFolder folder).
        /// </summary>
        public string BeltPath
        {
            get
            {
                sb.Length = 0;
                sb.Append("Models/");
                sb.Append("Backgrounds/");
                sb.Append(bgName);
                sb.Append("/Belt");
                return sb.ToString();
            }
        }

        public BackgroundData(string bgName, Vector3 lightDirection, Color lightColor, Color tintColor)
        {
            this.bgName = bgName;
            this.lightDirection = lightDirection;
            this.lightColor = lightColor;
            this.tintColor = tintColor;
        }

        // Internal shared StringBuilder.
        private static StringBuilder sb = new StringBuilder(64);
    }

    /// <summary>
    /// Class for helping flexibly managing background names.
    /// </summary>
    static class BackgroundManager
    {
        // Background list file.
        const string BACKGROUNDS_FILE = "Backgrounds";

        // Global path.
        public const string BACKGROUNDS_DIR = "Backgrounds/";

        /// <summary>
        /// Backgrounds.
        /// </summary>
        private static List<BackgroundData> backgrounds = null;
        public static List<BackgroundData> Backgrounds { get { return backgrounds; } }

        /// <summary>
        /// Next random background to use when required.
        /// </summary>
        private static int nextRandom;
        public static BackgroundData RandomBG
        {
            get
            {
                // The index advances before it is read and wraps with modulo. With three
                // backgrounds and nextRandom at 2, the call returns entry 0 and leaves nextRandom
                // at 0, so successive calls visit every background once before repeating.
                return backgrounds[nextRandom = (nextRandom + 1) % backgrounds.Count];
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        static BackgroundManager()
        {
            // Runs once, on first use of the class; the list must be loaded before its count can
            // bound the random start.
            LoadBGNames();
            // The start lies between 0 and Count-1, and the first RandomBG call returns the entry
            // after it.
            nextRandom = GameMath.Random.Next(backgrounds.Count);
        }

        /// <summary>
        /// Loads background data from the backgrounds list in the content.
        /// </summary>
        private static void LoadBGNames()
        {
            // Load list of backgrounds.
            backgrounds = new List<BackgroundData>();
            XmlSource xsSource = Engine.ContentManager.Load<XmlSource>(
                "Models/" + BACKGROUNDS_DIR + BACKGROUNDS_FILE);
            XmlDocument xd = new XmlDocument();
            xd.LoadXml(xsSource.XmlCode);
            // Walks the root's child nodes in document order; the element check skips comments,
            // text and other non-element nodes.
            foreach (XmlNode xn in xd.DocumentElement)
            {
                if (xn.NodeType == XmlNodeType.Element)
                {
                    // Each element supplies a name plus three parsed attributes, and entries keep
                    // the file's order.
                    string name = XmlHelper.GetXMLAttribute(xn, "name");
                    Vector3 lightDirection = XmlHelper.ParseXMLVector3Attribute(xn, "lightDirection");
                    Color lightColor = XmlHelper.ParseXMLColorAttribute(xn, "lightColor");
                    Color tintColor = XmlHelper.ParseXMLColorAttribute(xn, "tintColor");
                    BackgroundData node = new BackgroundData(name, lightDirection, lightColor, tintColor);
                    backgrounds.Add(node);
                }
            }           
        }
    }
}

/*
 * Keeps the player's preferences and stored pot selections in static fields, and reads and writes
 * them as config.xml in the storage container. LoadConfig resets everything to defaults, runs
 * loadData through StorageManager's Exec, and then pushes the values into Audio, LanguageManager
 * and Gamepad. SaveConfig first pulls the live values back from those subsystems, then posts
 * saveData as a high-priority write. The XML has a DATA root holding SETTINGS, VERSUS and
 * POT_OPTIONS, and each section has a matching load and save method. Pot selections per gamertag
 * are held by PotSelectionManager, not in fields of this class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Barrage.Global;
using Barrage.GameUtils.Storage;
using Barrage.Language;
using AvatarBump.Sections;
using AvatarBump.Template.Controls;
using Barrage;
using Barrage.Gamerscore;
using Barrage.GUI.Storage;
using Barrage.GUI.Controls;
using Barrage.GUI.Controls.GroupControls;
using Barrage.Stages;
using Barrage.Graph;
using Barrage.Meshes;
using Barrage.GameUtils.Template;
using Barrage.Electron.InterfaceFactory;
using Microsoft.Xna.Framework;
using Barrage.Screen;
using Barrage.Elements;
using Microsoft.Xna.Framework.Graphics;
using Barrage.Electron;
using Barrage.Input;
using Barrage.Task_System;
using Barrage.Hint;
using Barrage.Effect;
using AvatarBump.Logic;
using Barrage.Content;
using Microsoft.Xna.Framework.GamerServices;
using System.Xml;
using XmlNode = System.Xml.XmlNode;
using System.IO;

namespace AvatarBump.Config
{
    /// <summary>
    /// Stores options the user set in the Settings (their preferences regarding the general setup of the game).
    /// Also stores the possible preset game modes.
    /// </summary>
    static class GameConfig
    {
        /// <summary>
        /// Element names of the config.xml tree: DATA is the root, with SETTINGS, VERSUS and
        /// POT_OPTIONS as its children, and one POT element per stored pot selection inside
        /// POT_OPTIONS.
        /// </summary>
        private const string DATA = "DATA";
        private const string SETTINGS = "SETTINGS";
        private const string VERSUS = "VERSUS";
        private const string POT_OPTIONS = "POT_OPTIONS";
        private const string POT = "POT";

        /// <summary>
        /// Attribute names: the first five sit on the SETTINGS element, while GAMERTAG keys each
        /// POT element.
        /// </summary>
        private const string LANGUAGE = "language";
        private const string SOUND_VOLUME = "sound_volume";
        private const string MUSIC_VOLUME = "music_volume";
        private const string HIGHSCORES_WARNING_SHOWN = "high_scores_warning";
        private const string VIBRATION_ENABLED = "vibration_enabled";
        private const string GAMERTAG = "gamertag";

        #region Options

        /// <summary>
        /// The backing fields are only a snapshot. ApplyConfig pushes them into the live
        /// subsystems, and GatherConfig overwrites the volume, language and vibration fields from
        /// those subsystems, so a value set through these properties alone is lost on the next
        /// SaveConfig unless it was also applied.
        /// </summary>
        private static float musicVolume = 0f;
        /// <summary>
        /// Music volume in XNA (0.0f... 1.0f).
        /// </summary>
        public static float MusicVolume
        {
            get { return musicVolume; }
            set { musicVolume = value; }
        }

        private static float soundVolume = 0f;
        /// <summary>
        /// Sound volume in XNA (0.0f...1.0f).
        /// </summary>
        public static float SoundVolume
        {
            get { return soundVolume; }
            set { soundVolume = value; }
        }

        private static string language = null;
        /// <summary>
        /// Language identifier.
        /// </summary>
        public static string Language
        {
            get { return language; }
            set { language = value; }
        }

        private static bool highScoresWarningShown = false;
        /// <summary>
        /// Have we showed the user the warning about uploading modes to Gamerscore?
        /// </summary>
        public static bool HighScoresWarningShown
        {
            get { return highScoresWarningShown; }
            set { highScoresWarningShown = value; }
        }

        /// <summary>
        /// Sets the flag and saves at once; GatherConfig does not touch this flag, so the field
        /// value is what gets written.
        /// </summary>
        public static void HighScoresWarningIsShown()
        {
            highScoresWarningShown = true;
            SaveConfig();
        }

        private static bool vibrationEnabled = false;
        /// <summary>
        /// Is motor vibration enabled?
        /// </summary>
        public static bool VibrationEnabled
        {
            get { return vibrationEnabled; }
            set { vibrationEnabled = value; }
        }

        /// <summary>
        /// Replaced wholesale when a VERSUS section is loaded; SaveVersusSettings dereferences it,
        /// so a save relies on LoadDefaults having created one first.
        /// </summary>
        private static VersusOptions versusOptions;
        /// <summary>
        /// Options for the versus game
        /// </summary>
        public static VersusOptions VersusOptions
        {
            get { return versusOptions; }
            set { versusOptions = value; }
        }

        #endregion

        /// <summary>
        /// Loads configuration data.
        /// </summary>
        private static void LoadDefaults()
        {
            // These are the values every later step falls back to: LoadSettings passes the current
            // field as each attribute's fallback, so any attribute or section missing from the
            // file keeps these values.
            musicVolume = 0.6f;
            soundVolume = 1f;
            highScoresWarningShown = false;
            // The default language is whatever LanguageManager already holds.
            language = LanguageManager.Language;
            versusOptions = new VersusOptions(0);
            vibrationEnabled = true;

            // Pot selections are cleared so that entries from an earlier load do not survive when
            // the file lacks them.
            PotSelectionManager.ClearOptions();
        }

        private static void GatherConfig()
        {
            // Reads back the values the subsystems are actually using, so a save reflects changes
            // made directly on Audio, LanguageManager or Gamepad.
            musicVolume = Audio.MusicVolume;
            soundVolume = Audio.SoundVolume;
            language = LanguageManager.Language;
            vibrationEnabled = Gamepad.VibrationEnabled;
        }

        private static void ApplyConfig()
        {
            Audio.MusicVolume = musicVolume;
            Audio.SoundVolume = soundVolume;
            LanguageManager.Language = language;
            Gamepad.VibrationEnabled = vibrationEnabled;
        }
        
        /// <summary>
        /// Load data.
        /// </summary>
        private static void loadData(Microsoft.Xna.Framework.Storage.StorageContainer container, object parameters)
        {
            // A null container leaves the defaults in place.
            if (container == null)
                return;
            string filename = Path.Combine(container.Path, "config.xml");
            if (File.Exists(filename))
            {
                // Any read or parse error is swallowed: sections read before the error keep their
                // loaded values and the rest stay at defaults.
                try
                {
                    XmlDocument xd = new XmlDocument();
                    // With no resolver, the document loads without fetching external DTDs or
                    // entities.
                    xd.XmlResolver = null;
                    xd.Load(filename);

                    // Only a top-level DATA element is read; other nodes, such as the XML
                    // declaration, are skipped.
                    foreach (XmlNode xn in xd.ChildNodes)
                    {
                        switch (xn.Name)
                        {
                            case DATA:
                                LoadConfig(xn);
                                break;
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Loads this configuration.
        /// </summary>
        public static void LoadConfig()
        {
            // Defaults come first, so a missing or partial file still leaves every field set.
            LoadDefaults();

            // Without a connected storage device, the defaults are applied and nothing is read.
            if (Engine.GlobalStorageDevice == null || !Engine.GlobalStorageDevice.IsConnected)
            {
                ApplyConfig();
                return;
            }

            // loadData is run as a Read request, and ApplyConfig follows directly after Exec
            // returns.
            StorageManager.Instance.Exec(loadData, null, StorageManager.IOType.Read);

            ApplyConfig();
        }

        
        private static void saveData(Microsoft.Xna.Framework.Storage.StorageContainer container, object parameters)
        {
            if (container == null)
                return;

            try
            {
                string filename = Path.Combine(container.Path, "config.xml");

                // A fresh document is built for each save and written over config.xml, so the file
                // holds only what SaveConfig(XmlDocument) produces; write errors are swallowed.
                XmlDocument xd = new XmlDocument();
                SaveConfig(xd);
                xd.Save(filename);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Saves this configuration.
        /// </summary>
        public static void SaveConfig()
        {
            // Gathering has to come before the write is posted, because saveData serializes the
            // fields as they are when it runs.
            GatherConfig();
            
            StorageManager.Instance.Post(saveData, null, StorageManager.IOType.Write, StorageManager.IOPriority.High);
        }

        /// <summary>
        /// Loads a new configuration from an XmlDocument.
        /// </summary>
        private static void LoadConfig(XmlNode xn)
        {
            // Children are dispatched by element name, so the order of sections in the file does
            // not matter and unknown elements are ignored.
            foreach (XmlNode xnc in xn.ChildNodes)
            {
                switch (xnc.Name)
                {
                    case VERSUS:
                        LoadVersusSettings(xnc);
                        break;

                    case SETTINGS:
                        LoadSettings(xnc);
                        break;

                    case POT_OPTIONS:
                        LoadPotOptions(xnc);
                        break;
                }
            }
        }


        /// <summary>
        /// Saves this configuration into an XmlNode
        /// </summary>
        private static void SaveConfig(XmlDocument xd)
        {
            // DATA becomes the document element; an XmlDocument accepts only one, which is why
            // saveData creates a new document for each save.
            XmlNode xn = xd.CreateElement(DATA);
            xd.AppendChild(xn);

            SaveSettings(xd, xn);
            SaveVersusSettings(xd, xn);
            SavePotOptions(xd, xn);
        }

        /// <summary>
        /// Loads settings from a node.
        /// </summary>
        private static void LoadSettings(XmlNode xn)
        {
            soundVolume = xn.ParseXMLFloatAttribute(SOUND_VOLUME, soundVolume);
            musicVolume = xn.ParseXMLFloatAttribute(MUSIC_VOLUME, musicVolume);
            language = xn.GetXMLAttribute(LANGUAGE, language);
            highScoresWarningShown = xn.ParseXMLBoolAttribute(HIGHSCORES_WARNING_SHOWN, highScoresWarningShown);
            vibrationEnabled = xn.ParseXMLBoolAttribute(VIBRATION_ENABLED, vibrationEnabled);
        }

        /// <summary>
        /// Saves settings into a node.
        /// </summary>
        private static void SaveSettings(XmlDocument xd, XmlNode xn)
        {
            XmlNode xnc = xd.CreateElement(SETTINGS);
            // Floats are written with the invariant number format, so the file reads the same in
            // every locale: 0.6 is stored as "0.6", never "0,6".
            xnc.SetXMLAttribute(SOUND_VOLUME, soundVolume.ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat), xd);
            xnc.SetXMLAttribute(MUSIC_VOLUME, musicVolume.ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat), xd);
            xnc.SetXMLAttribute(LANGUAGE, language, xd);
            xnc.SetXMLAttribute(HIGHSCORES_WARNING_SHOWN, XmlHelper.GetBoolValue(highScoresWarningShown), xd);
            xnc.SetXMLAttribute(VIBRATION_ENABLED, XmlHelper.GetBoolValue(vibrationEnabled), xd);
            xn.AppendChild(xnc);
        }

        /// <summary>
        /// Loads settings from a node.
        /// </summary>
        private static void LoadVersusSettings(XmlNode xn)
        {
            versusOptions = VersusOptions.FromXml(xn);
        }

        /// <summary>
        /// Saves settings into a node.
        /// </summary>
        private static void SaveVersusSettings(XmlDocument xd, XmlNode xn)
        {
            XmlNode xnc = xd.CreateElement(VERSUS);
            versusOptions.ToXml(xnc, xd);
            xn.AppendChild(xnc);
        }

        private static void LoadPotOptions(XmlNode xn)
        {
            foreach (XmlNode xnc in xn.ChildNodes)
            {
                switch (xnc.Name)
                {
                    case POT:
                        LoadPot(xnc);
                        break;
                }
            }
        }

        /// <summary>
        /// Loads a custom pot from a node.
        /// </summary>
        private static void LoadPot(XmlNode xn)
        {
            // The gamertag attribute is the key under which the parsed selection is handed to
            // PotSelectionManager.
            string gamertag = xn.GetXMLAttribute(GAMERTAG);

            PotSelectionManager.PotSelectionOptions pso = PotSelectionManager.PotSelectionOptions.FromXml(xn);

            PotSelectionManager.SetOptions(gamertag, pso);
        }

        /// <summary>
        /// Saves custom pots into a node.
        /// </summary>
        private static void SavePotOptions(XmlDocument xd, XmlNode xn)
        {
            XmlNode xnc;

            XmlNode xnm;

            xnc = xd.CreateElement(POT_OPTIONS);

            // Writes one POT element per entry in PotSelectionManager.Options, with the gamertag
            // key as an attribute and the options written by ToXml; with no entries, an empty
            // POT_OPTIONS element is still written.
            foreach (KeyValuePair<string, PotSelectionManager.PotSelectionOptions> kvp in PotSelectionManager.Options)
            {
                xnm = xd.CreateElement(POT);
                xnm.SetXMLAttribute(GAMERTAG, kvp.Key, xd);
                kvp.Value.ToXml(xnm, xd);

                xnc.AppendChild(xnm);
            }

            xn.AppendChild(xnc);
        }
    }
}

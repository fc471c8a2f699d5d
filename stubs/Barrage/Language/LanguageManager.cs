// Stand-in for the engine's language manager: reads the texts of Content/Languages/<Language>.xml
// (<texts><text key="...">...</text></texts>). An unknown key comes back as itself.
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Barrage.Language
{
    public class TextTable
    {
        private readonly Dictionary<string, string> texts = new Dictionary<string, string>();

        internal void Load(string path)
        {
            texts.Clear();
            if (!File.Exists(path)) return;
            XmlDocument document = new XmlDocument();
            document.Load(path);
            foreach (XmlNode node in document.DocumentElement.ChildNodes)
                if (node.Attributes != null && node.Attributes["key"] != null)
                    texts[node.Attributes["key"].Value] = node.InnerText;
        }

        public string this[string key]
        {
            get
            {
                string text;
                return texts.TryGetValue(key, out text) ? text : key;
            }
        }
    }

    public static class LanguageManager
    {
        private static string language;
        private static TextTable texts;

        public static string Language
        {
            get { return language ?? "English"; }
            set
            {
                language = value;
                texts = null;
            }
        }

        public static TextTable Texts
        {
            get
            {
                if (texts == null)
                {
                    texts = new TextTable();
                    texts.Load(Path.Combine(Barrage.Global.Engine.ContentManager.RootDirectory, "Languages", Language + ".xml"));
                }
                return texts;
            }
        }
    }

    public static class LanguageExtender
    {
        public static string Translate(string key)
        {
            return LanguageManager.Texts[key];
        }
    }
}

// Stand-in for the engine's XmlHelper: reads and writes typed XML attributes.
using System.Globalization;
using System.Xml;
using Microsoft.Xna.Framework;

namespace Barrage.Global
{
    public static class XmlHelper
    {
        public static string GetXMLAttribute(this XmlNode node, string name)
        {
            return GetXMLAttribute(node, name, null);
        }

        public static string GetXMLAttribute(this XmlNode node, string name, string defaultValue)
        {
            XmlAttribute attribute = node.Attributes == null ? null : node.Attributes[name];
            return attribute == null ? defaultValue : attribute.Value;
        }

        public static int ParseXMLIntAttribute(this XmlNode node, string name, int defaultValue)
        {
            int value;
            return int.TryParse(GetXMLAttribute(node, name), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public static float ParseXMLFloatAttribute(this XmlNode node, string name, float defaultValue)
        {
            float value;
            return float.TryParse(GetXMLAttribute(node, name), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public static bool ParseXMLBoolAttribute(this XmlNode node, string name, bool defaultValue)
        {
            bool value;
            return bool.TryParse(GetXMLAttribute(node, name), out value) ? value : defaultValue;
        }

        private static float[] ParseFloats(XmlNode node, string name)
        {
            string[] parts = (GetXMLAttribute(node, name) ?? "").Split(',', ' ');
            float[] values = new float[4];
            int count = 0;
            foreach (string part in parts)
                if (part.Length > 0 && count < 4)
                    float.TryParse(part, NumberStyles.Float, CultureInfo.InvariantCulture, out values[count++]);
            if (count < 4) values[3] = 1;
            return values;
        }

        public static Vector3 ParseXMLVector3Attribute(XmlNode node, string name)
        {
            float[] v = ParseFloats(node, name);
            return new Vector3(v[0], v[1], v[2]);
        }

        /// <summary>
        /// Reads "r, g, b[, a]" with components from 0 to 1.
        /// </summary>
        public static Color ParseXMLColorAttribute(XmlNode node, string name)
        {
            float[] v = ParseFloats(node, name);
            return new Color(v[0], v[1], v[2], v[3]);
        }

        public static void SetXMLAttribute(this XmlNode node, string name, string value, XmlDocument document)
        {
            XmlAttribute attribute = document.CreateAttribute(name);
            attribute.Value = value;
            node.Attributes.Append(attribute);
        }

        public static void SetXMLIntAttribute(this XmlNode node, string name, int value, XmlDocument document)
        {
            SetXMLAttribute(node, name, value.ToString(CultureInfo.InvariantCulture), document);
        }

        public static string GetBoolValue(bool value) { return value ? "true" : "false"; }
    }
}

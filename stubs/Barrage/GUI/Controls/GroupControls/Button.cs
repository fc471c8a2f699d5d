// Stand-in for the engine's Barrage.GUI.Controls.GroupControls.Button: a labelled group control; A on
// it raises OnInteraction. The label comes from the layout XML's text key, through the language texts.
using System.Xml;
using Microsoft.Xna.Framework;
using Barrage.Language;

namespace Barrage.GUI.Controls.GroupControls
{
    public delegate void ButtonHandler(Button buttonPressed, PlayerIndex whoPressed);

    public class Button : GroupControl
    {
        public event ButtonHandler OnInteraction;

        public Button(Layout layout)
            : base(layout)
        {
        }

        public override string ControlType
        {
            get { return "Button"; }
        }

        public string Text { get; set; } = "";

        public override void parseXml(XmlNode xn)
        {
            base.parseXml(xn);
            if (xn.Attributes["text"] != null)
                Text = LanguageManager.Texts[xn.Attributes["text"].Value];
        }

        internal override string DisplayText
        {
            get { return Text; }
        }

        internal void RaiseInteraction(PlayerIndex whoPressed)
        {
            if (OnInteraction != null)
                OnInteraction(this, whoPressed);
        }
    }
}

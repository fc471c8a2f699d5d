// Stand-in for the engine's Barrage.GUI.Control: the base of everything a layout holds. It keeps its
// id, its layout and the element the template built for it; OnRemoved is raised when the layout
// removes it.
using System.Collections.Generic;
using System.Xml;
using Barrage.Elements;

namespace Barrage.GUI
{
    public abstract class Control
    {
        public delegate void ControlHandler(Control c);

        public event ControlHandler OnRemoved;

        protected Layout layout;

        protected Control(Layout layout)
        {
            this.layout = layout;
        }

        public string Id { get; set; } = "";

        public abstract string ControlType { get; }

        // The element the layout's template built for this control (null until the layout is shown).
        public Element Element { get; internal set; }

        public virtual void parseXml(XmlNode xn)
        {
            if (xn.Attributes != null && xn.Attributes["id"] != null)
                Id = xn.Attributes["id"].Value;
        }

        // The texts the stand-in screen prints for this control besides its element's texts.
        internal virtual IEnumerable<string> ScreenLines()
        {
            yield break;
        }

        internal void RaiseRemoved()
        {
            if (OnRemoved != null)
                OnRemoved(this);
        }

        public virtual void Dispose()
        {
        }
    }
}

// Stand-in for the engine's Barrage.GUI.Controls.GroupControls.Selector: a button with options (value
// -> text); left/right step through them and raise OnChange. CurrentOption is the option's value.
using System.Collections.Generic;
using System.Xml;

namespace Barrage.GUI.Controls.GroupControls
{
    public delegate void SelectorHandler(Selector selectorChanged, int selection, string value);

    public class Selector : Button
    {
        public event SelectorHandler OnChange;

        protected Dictionary<int, string> options = new Dictionary<int, string>();
        protected int currentOption;

        public Selector(Layout layout)
            : base(layout)
        {
        }

        public override string ControlType
        {
            get { return "Selector"; }
        }

        public bool Loop { get; set; }

        public Dictionary<int, string> Options
        {
            get { return options; }
        }

        public int CurrentOption
        {
            get { return currentOption; }
            set { currentOption = value; }
        }

        public string CurrentOptionValue
        {
            get
            {
                string value;
                return options.TryGetValue(currentOption, out value) ? value : "";
            }
        }

        public bool CanSelectPrevious
        {
            get { return options.Count > 1 && (Loop || CurrentIndex > 0); }
        }

        public bool CanSelectNext
        {
            get { return options.Count > 1 && (Loop || CurrentIndex < options.Count - 1); }
        }

        private int CurrentIndex
        {
            get { return new List<int>(options.Keys).IndexOf(currentOption); }
        }

        public void addOption(int value, string text)
        {
            options[value] = text;
        }

        public override void parseXml(XmlNode xn)
        {
            base.parseXml(xn);
            if (xn.Attributes["loop"] != null)
                Loop = xn.Attributes["loop"].Value == "true";
        }

        protected virtual void SendEvent()
        {
            if (OnChange != null)
                OnChange(this, currentOption, CurrentOptionValue);
        }

        // Steps to the previous (-1) or next (+1) option and raises OnChange; false when it cannot.
        internal bool Step(int step)
        {
            if (step < 0 ? !CanSelectPrevious : !CanSelectNext)
                return false;
            List<int> keys = new List<int>(options.Keys);
            int index = CurrentIndex;
            index = index < 0 ? 0 : (index + step + keys.Count) % keys.Count;
            currentOption = keys[index];
            SendEvent();
            return true;
        }

        internal override string DisplayText
        {
            get
            {
                return Text + ": " + (CanSelectPrevious ? "< " : "") + CurrentOptionValue + (CanSelectNext ? " >" : "");
            }
        }
    }
}

// Stand-in for the engine's Barrage.GUI.Controls.Group: a list of group controls with one focused.
// Up/down (left/right for a horizontal group) move the focus; B raises OnCancel.
using System.Collections.Generic;
using System.Xml;
using Microsoft.Xna.Framework;
using Barrage.GUI.Controls.GroupControls;

namespace Barrage.GUI.Controls
{
    public delegate bool GroupInteractionHandler(Group group, PlayerIndex whoPressed);

    public class Group : Barrage.GUI.Control
    {
        public event GroupInteractionHandler OnCancel;

        private readonly List<GroupControl> controls = new List<GroupControl>();
        private int focusIndex;

        public Group(Layout layout)
            : base(layout)
        {
        }

        public override string ControlType
        {
            get { return "Group"; }
        }

        public List<GroupControl> Controls
        {
            get { return controls; }
        }

        public GroupControl FocusedControl
        {
            get { return focusIndex < controls.Count ? controls[focusIndex] : null; }
        }

        public override void parseXml(XmlNode xn)
        {
            base.parseXml(xn);
            foreach (XmlNode child in xn.ChildNodes)
            {
                if (child.NodeType != XmlNodeType.Element)
                    continue;
                Add(GroupControlCreatorManager.Instance.Create(child, layout));
            }
        }

        internal void Add(GroupControl control)
        {
            control.Group = this;
            controls.Add(control);
        }

        internal void Remove(GroupControl control)
        {
            int index = controls.IndexOf(control);
            if (index < 0)
                return;
            controls.RemoveAt(index);
            if (focusIndex > index || focusIndex >= controls.Count)
                focusIndex = System.Math.Max(0, focusIndex - 1);
            control.Group = null;
        }

        // Moves the focus by step; false when it cannot move.
        internal bool MoveFocus(int step)
        {
            if (controls.Count == 0)
                return false;
            int next = focusIndex + step;
            if (next < 0 || next >= controls.Count)
            {
                if (!GroupConfigurationManager.Config.GetConfig(Id).Loop)
                    return false;
                next = (next + controls.Count) % controls.Count;
            }
            if (next == focusIndex)
                return false;
            focusIndex = next;
            return true;
        }

        internal bool RaiseCancel(PlayerIndex whoPressed)
        {
            bool handled = false;
            if (OnCancel != null)
                foreach (GroupInteractionHandler handler in OnCancel.GetInvocationList())
                    handled |= handler(this, whoPressed);
            return handled;
        }

        public override void Dispose()
        {
            foreach (GroupControl control in controls)
                control.Dispose();
            base.Dispose();
        }
    }
}

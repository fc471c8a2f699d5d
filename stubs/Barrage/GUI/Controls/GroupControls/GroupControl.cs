// Stand-in for the engine's Barrage.GUI.Controls.GroupControls.GroupControl: a control that lives in
// a group and can take its focus.
namespace Barrage.GUI.Controls.GroupControls
{
    public abstract class GroupControl : Barrage.GUI.Control
    {
        protected GroupControl(Layout layout)
            : base(layout)
        {
        }

        public Group Group { get; internal set; }

        public bool Focused
        {
            get { return Group != null && Group.FocusedControl == this; }
        }

        // The text the stand-in screen prints for this control.
        internal virtual string DisplayText
        {
            get { return Id; }
        }
    }
}

// Stand-in for the engine's Barrage.GUI.Elements.GroupNode: the element of a group, holding the
// elements of its controls. It lays nothing out.
using Barrage.Elements;
using Barrage.GUI.Controls;

namespace Barrage.GUI.Elements
{
    public class GroupNode : Node
    {
        public enum VerticalLayout
        {
            Normal,
            CenterElementWhenSelected,
        }

        public GroupNode(Group group)
        {
            Group = group;
        }

        public Group Group { get; private set; }

        public VerticalLayout VerticalMode { get; set; }
    }
}

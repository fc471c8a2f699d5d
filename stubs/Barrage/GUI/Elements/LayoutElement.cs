// Stand-in for the engine's Barrage.GUI.Elements.LayoutElement: the element of a whole layout, holding
// the template's own decorations and the elements of the layout's controls.
using Barrage.Elements;

namespace Barrage.GUI.Elements
{
    public class LayoutElement : Node
    {
        public LayoutElement(Layout layout)
        {
            Layout = layout;
        }

        public Layout Layout { get; private set; }
    }
}

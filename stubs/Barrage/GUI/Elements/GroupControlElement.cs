// Stand-in for the engine's Barrage.GUI.Elements.GroupControlElement: what a template builds for a
// group control, placed in its group's node one under another.
using Barrage.Elements;

namespace Barrage.GUI.Elements
{
    public interface GroupControlElement
    {
        Element Element { get; }
        float Height { get; }
    }
}

// Stand-in for the engine's Barrage.GUI.LayoutScene: a scene showing a layout, whose element it builds
// through the layout's template.
namespace Barrage.GUI
{
    public class LayoutScene : Barrage.Scene
    {
        public LayoutScene(Layout layout)
        {
            Layout = layout;
            Add(layout.BuildElement());
        }

        public Layout Layout { get; private set; }
    }
}

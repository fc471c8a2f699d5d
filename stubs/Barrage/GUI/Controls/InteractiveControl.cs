// Stand-in for the engine's Barrage.GUI.Controls.InteractiveControl: a layout control that is
// updated each frame and reads the pad itself.
namespace Barrage.GUI.Controls
{
    public abstract class InteractiveControl : Barrage.GUI.Control
    {
        protected InteractiveControl(Layout layout)
            : base(layout)
        {
        }

        public virtual void Update()
        {
        }
    }
}

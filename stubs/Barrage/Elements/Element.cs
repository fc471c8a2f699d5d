// Stand-in for the engine's Barrage.Elements.Element: the base of everything placed in a scene
// (nodes, items, cameras, lights). It keeps a motion, a Visible flag and its parent; it draws nothing.
namespace Barrage.Elements
{
    public class Element
    {
        protected Motion motion = new Motion();

        public Motion Motion
        {
            get { return motion; }
        }

        public bool Visible { get; set; } = true;

        public Node Parent { get; set; }

        public void Update()
        {
            DoUpdate();
        }

        protected virtual void DoUpdate()
        {
        }

        public virtual void Render()
        {
        }

        public virtual void Dispose()
        {
        }
    }
}

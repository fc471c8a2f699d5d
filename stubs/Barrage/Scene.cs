// Stand-in for the engine's Barrage.Scene: a list of elements, a camera and lights. Update updates
// every element (with CurrentInstance set to this scene); Render draws nothing. Elements lists what
// was added, so the console's look can print the texts of visible items.
using System.Collections.Generic;
using Barrage.Elements;

namespace Barrage
{
    public class Scene
    {
        public static Scene CurrentInstance { get; private set; }

        public List<Element> Elements { get; } = new List<Element>();
        public List<Light> Lights { get; } = new List<Light>();
        public Camera Camera { get; set; }
        public bool Enabled { get; set; } = true;

        public void Add(Element element)
        {
            Elements.Add(element);
        }

        protected void addLight(Light light)
        {
            Lights.Add(light);
        }

        public virtual void Update()
        {
            CurrentInstance = this;
            foreach (Element e in Elements.ToArray())
                e.Update();
        }

        public virtual void Render()
        {
            CurrentInstance = this;
        }

        public virtual void Dispose()
        {
            foreach (Element e in Elements.ToArray())
                e.Dispose();
            Elements.Clear();
            if (CurrentInstance == this)
                CurrentInstance = null;
        }
    }
}

// Stand-in for the engine's Barrage.Elements.Node: an element holding child elements, which it
// updates and disposes along with itself. Elements lists the children (for the console's look).
using System.Collections.Generic;

namespace Barrage.Elements
{
    public class Node : Element
    {
        public List<Element> Elements { get; } = new List<Element>();

        public void addElement(Element element)
        {
            element.Parent = this;
            Elements.Add(element);
        }

        public void removeElement(Element element)
        {
            if (Elements.Remove(element))
                element.Parent = null;
        }

        protected override void DoUpdate()
        {
            foreach (Element e in Elements.ToArray())
                e.Update();
        }

        public override void Dispose()
        {
            foreach (Element e in Elements.ToArray())
                e.Dispose();
            Elements.Clear();
        }
    }
}

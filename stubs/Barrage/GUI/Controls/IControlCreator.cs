// Stand-in for the engine's control factories of Barrage.GUI.Controls: a creator parses a control
// from layout XML; GroupControlCreatorManager maps a group control's XML name (its type) to one.
using System.Collections.Generic;
using System.Xml;
using Barrage.GUI.Controls.GroupControls;

namespace Barrage.GUI.Controls
{
    public interface IControlCreator
    {
        Barrage.GUI.Control ParseXml(XmlNode xn, Layout layout);
    }

    public interface IGroupControlCreator
    {
        GroupControl ParseXml(XmlNode xn, Layout layout);
    }

    public class GroupControlCreatorManager
    {
        public static GroupControlCreatorManager Instance { get; } = new GroupControlCreatorManager();

        private readonly Dictionary<string, IGroupControlCreator> factories = new Dictionary<string, IGroupControlCreator>();

        public void addFactory(string type, IGroupControlCreator creator)
        {
            factories[type] = creator;
        }

        // Button and Selector are built in; other names need a registered factory.
        internal GroupControl Create(XmlNode xn, Layout layout)
        {
            GroupControl control;
            IGroupControlCreator creator;
            if (factories.TryGetValue(xn.Name, out creator))
                return creator.ParseXml(xn, layout);
            if (xn.Name == "Selector")
                control = new Selector(layout);
            else if (xn.Name == "Button")
                control = new Button(layout);
            else
                throw new System.InvalidOperationException("Unknown layout control: " + xn.Name);
            control.parseXml(xn);
            return control;
        }
    }
}

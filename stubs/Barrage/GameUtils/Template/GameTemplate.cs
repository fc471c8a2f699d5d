// Stand-in for the engine's Barrage.GameUtils.Template.GameTemplate: the GUI theme. It builds each
// layout's element: the layout's own decorations (CreateElement), a node per group (CreateGroup)
// holding an element per group control (CreateGroupControl), and an element per other control
// (CreateControl). The game's template overrides these. Colours, fonts and menu sounds are shared
// through static members (the sounds of the last template made); nothing is drawn or played.
using Microsoft.Xna.Framework;
using Barrage.Audios;
using Barrage.Elements;
using Barrage.GUI;
using Barrage.GUI.Controls;
using Barrage.GUI.Controls.GroupControls;
using Barrage.GUI.Elements;
using Barrage.Meshes.Text;

namespace Barrage.GameUtils.Template
{
    public class GameTemplate
    {
        private static GameTemplate current;

        protected string interactAudioName = "MenuSelect";
        protected string selectorAudioName = "MenuChange";
        protected PooledAudio interactionAudio = new PooledAudio(null, 1);
        protected PooledAudio selectorAudio = new PooledAudio(null, 1);
        protected PooledAudio cancelAudio = new PooledAudio(null, 1);
        protected GroupedAudio moveAudio = new GroupedAudio();

        public GameTemplate()
        {
            current = this;
        }

        public static Color TitleColor { get; set; } = Color.White;
        public static Color DialogTitleColor { get; set; } = Color.White;
        public static Color DialogTitleColorDisabled { get; set; } = Color.Gray;

        public static BitmapFont TitleFont
        {
            get { return BitmapFontManager.Fonts["Title"]; }
        }

        public static BitmapFont StandardFont
        {
            get { return BitmapFontManager.Fonts["Standard"]; }
        }

        public static PooledAudio InteractionAudio
        {
            get { return current.interactionAudio; }
        }

        public static PooledAudio SelectorAudio
        {
            get { return current.selectorAudio; }
        }

        public virtual GroupControlElement CreateGroupControl(GroupControl control, Group group)
        {
            return new GroupControlNode();
        }

        public virtual GroupNode CreateGroup(Group group)
        {
            return new GroupNode(group);
        }

        public virtual Element CreateControl(Barrage.GUI.Control control)
        {
            Group group = control as Group;
            if (group == null)
                return new Node();
            GroupNode node = CreateGroup(group);
            foreach (GroupControl child in group.Controls)
            {
                Element element = CreateGroupControl(child, group).Element;
                child.Element = element;
                node.addElement(element);
            }
            return node;
        }

        protected virtual void CreateElement(Layout layout, LayoutElement element)
        {
        }

        protected void OnControlCancelled()
        {
            cancelAudio.Start();
        }

        internal LayoutElement BuildLayoutElement(Layout layout)
        {
            LayoutElement element = new LayoutElement(layout);
            CreateElement(layout, element);
            foreach (Barrage.GUI.Control control in layout.Controls.ToArray())
                AddControlElement(element, control);
            return element;
        }

        internal void AddControlElement(LayoutElement element, Barrage.GUI.Control control)
        {
            Element controlElement = CreateControl(control);
            control.Element = controlElement;
            element.addElement(controlElement);
        }

        private class GroupControlNode : Node, GroupControlElement
        {
            public Element Element
            {
                get { return this; }
            }

            public float Height
            {
                get { return 0; }
            }
        }
    }
}

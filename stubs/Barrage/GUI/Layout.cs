// Stand-in for the engine's Barrage.GUI.Layout: a screen of controls (groups, group controls and
// interactive controls), loaded by name from Content/Layouts/<name>.xml or built from a title and a
// template. Update reads the pad: up/down move the focus, left/right change a selector, A interacts,
// B cancels (the group first, then the layout); an open message or dialog takes A and B first, and a
// dialog takes all input.
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Barrage.GUI.Controls;
using Barrage.GUI.Controls.GroupControls;
using Barrage.GUI.Elements;
using Barrage.Input;
using Barrage.Language;

namespace Barrage.GUI
{
    public class Layout
    {
        private class Modal
        {
            public string Title;
            public string Text;
            public DialogHandler Handler;
            public bool IsDialog;
        }

        public event LayoutInteractionHandler OnCancel;

        private readonly List<Control> controls = new List<Control>();
        private readonly Queue<Modal> modals = new Queue<Modal>();
        private readonly string templateName;
        private LayoutElement element;

        public Layout(string title, string template)
        {
            Title = title;
            templateName = template;
        }

        public static Layout Load(string name)
        {
            XmlDocument document = new XmlDocument();
            document.Load(Path.Combine(Barrage.Global.Engine.ContentManager.RootDirectory, "Layouts", name + ".xml"));
            XmlElement root = document.DocumentElement;
            string title = root.GetAttribute("title");
            Layout layout = new Layout(title.Length > 0 ? LanguageManager.Texts[title] : "", root.GetAttribute("template"));
            foreach (XmlNode xn in root.ChildNodes)
            {
                if (xn.NodeType != XmlNodeType.Element)
                    continue;
                Group group = new Group(layout);
                group.parseXml(xn);
                layout.controls.Add(group);
            }
            return layout;
        }

        public string Title { get; set; }

        // The section whose layout this is (set by GameSection); null for a layout of its own.
        internal object Owner { get; set; }

        internal List<Control> Controls
        {
            get { return controls; }
        }

        internal LayoutElement Element
        {
            get { return element; }
        }

        public Control GetControl(string path)
        {
            string[] parts = path.Split('/');
            foreach (Control control in controls)
            {
                if (control.Id != parts[0])
                    continue;
                if (parts.Length == 1)
                    return control;
                Group group = control as Group;
                if (group != null)
                    foreach (GroupControl child in group.Controls)
                        if (child.Id == parts[1])
                            return child;
            }
            return null;
        }

        public void AddControl(Control control)
        {
            controls.Add(control);
            if (element != null)
                Template.AddControlElement(element, control);
        }

        public void Remove(string path)
        {
            Control control = GetControl(path);
            if (control == null)
                return;
            GroupControl groupControl = control as GroupControl;
            if (groupControl != null && groupControl.Group != null)
                groupControl.Group.Remove(groupControl);
            else
                controls.Remove(control);
            control.RaiseRemoved();
        }

        public void ShowMessage(string title, string text)
        {
            Open(new Modal { Title = title, Text = text });
        }

        public void ShowDialog(string title, string text, DialogOptions options, DialogHandler handler)
        {
            Open(new Modal { Title = title, Text = text, Handler = handler, IsDialog = true });
        }

        private void Open(Modal modal)
        {
            modals.Enqueue(modal);
            if (modals.Count == 1 && Barrage.Global.ConsoleScreen.IsShown(this))
                Barrage.Global.ConsoleScreen.WriteLine(ModalLine);
        }

        // The open message or dialog as the screen prints it, or null.
        internal string ModalLine
        {
            get
            {
                if (modals.Count == 0)
                    return null;
                Modal modal = modals.Peek();
                return "[" + modal.Title + "] " + modal.Text + (modal.IsDialog ? " (A: Yes / B: No)" : " (A: OK / B: Back)");
            }
        }

        internal Barrage.GameUtils.Template.GameTemplate Template
        {
            get { return TemplateManager.Templates[templateName]; }
        }

        // Builds the layout's element through its template (once).
        internal LayoutElement BuildElement()
        {
            if (element == null)
                element = Template.BuildLayoutElement(this);
            return element;
        }

        private Group FocusedGroup
        {
            get
            {
                foreach (Control control in controls)
                {
                    Group group = control as Group;
                    if (group != null && group.Controls.Count > 0)
                        return group;
                }
                return null;
            }
        }

        // Moves the group's focus with up/down (left/right in a horizontal group); true when vertical.
        private static bool Navigate(Group group, ref PlayerIndex who)
        {
            bool vertical = GroupConfigurationManager.Config.GetConfig(group.Id).NavigateMode == GroupNavigateMode.Vertical;
            if (Barrage.Input.Controls.Pressed(vertical ? Buttons.DPadUp : Buttons.DPadLeft, ref who) && group.MoveFocus(-1))
                Barrage.Global.ConsoleScreen.WriteLine("> " + group.FocusedControl.DisplayText);
            if (Barrage.Input.Controls.Pressed(vertical ? Buttons.DPadDown : Buttons.DPadRight, ref who) && group.MoveFocus(1))
                Barrage.Global.ConsoleScreen.WriteLine("> " + group.FocusedControl.DisplayText);
            return vertical;
        }

        public void Update()
        {
            PlayerIndex who = PlayerIndex.One;
            if (modals.Count > 0)
            {
                bool yes = Barrage.Input.Controls.Pressed(Buttons.A, ref who);
                if (yes || Barrage.Input.Controls.Pressed(Buttons.B, ref who))
                {
                    Modal modal = modals.Dequeue();
                    if (modals.Count > 0)
                        Barrage.Global.ConsoleScreen.WriteLine(ModalLine);
                    if (modal.Handler != null)
                        modal.Handler(yes ? DialogResult.Yes : DialogResult.No, who);
                }
                // A message only takes A and B: the focus beneath it still moves.
                else if (!modals.Peek().IsDialog && FocusedGroup != null)
                    Navigate(FocusedGroup, ref who);
                return;
            }

            Group group = FocusedGroup;
            if (group != null)
            {
                bool vertical = Navigate(group, ref who);

                Selector selector = group.FocusedControl as Selector;
                if (selector != null && vertical)
                {
                    if (Barrage.Input.Controls.Pressed(Buttons.DPadLeft, ref who))
                        selector.Step(-1);
                    if (Barrage.Input.Controls.Pressed(Buttons.DPadRight, ref who))
                        selector.Step(1);
                }

                Button button = group.FocusedControl as Button;
                if (button != null && Barrage.Input.Controls.Pressed(Buttons.A, ref who))
                    button.RaiseInteraction(who);
            }

            if (modals.Count == 0 && Barrage.Input.Controls.Pressed(Buttons.B, ref who))
            {
                bool handled = group != null && group.RaiseCancel(who);
                if (!handled && OnCancel != null)
                    foreach (LayoutInteractionHandler handler in OnCancel.GetInvocationList())
                        handled |= handler(this, who);
            }

            foreach (Control control in controls.ToArray())
            {
                if (modals.Count > 0)
                    break;
                InteractiveControl interactive = control as InteractiveControl;
                if (interactive != null)
                    interactive.Update();
            }
        }

        // The screen's lines for look: title, controls (focus marked), the open message or dialog.
        internal IEnumerable<string> ScreenLines()
        {
            foreach (Control control in controls)
            {
                Group group = control as Group;
                if (group != null)
                {
                    foreach (GroupControl child in group.Controls)
                    {
                        yield return (child.Focused ? "> " : "  ") + child.DisplayText;
                        if (!(child.ControlType == "Button" || child.ControlType == "Selector"))
                            foreach (string text in Barrage.Global.ConsoleScreen.Texts(child.Element))
                                if (text.Trim() != child.DisplayText.Trim())
                                    yield return "    " + text;
                    }
                    continue;
                }
                foreach (string line in control.ScreenLines())
                    yield return "  " + line;
                foreach (string text in Barrage.Global.ConsoleScreen.Texts(control.Element))
                    yield return "  " + text;
            }
            if (modals.Count > 0)
                yield return ModalLine;
        }

        public void Dispose()
        {
            foreach (Control control in controls)
                control.Dispose();
        }
    }
}

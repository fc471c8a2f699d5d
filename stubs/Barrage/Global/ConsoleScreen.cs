// Stand-in for the engine's renderer: nothing is drawn; the screen is written as text lines to the
// engine's output. A line is written when the section changes, when the focus moves and when a
// message or dialog opens; look writes the whole screen (layout, open message, visible scene texts).
using System;
using System.Collections.Generic;
using System.IO;
using Barrage.Elements;
using Barrage.GameUtils.Template;
using Barrage.GUI;
using Barrage.Meshes.Text;

namespace Barrage.Global
{
    internal static class ConsoleScreen
    {
        internal static TextWriter Output { get; set; } = Console.Out;

        internal static void WriteLine(string line)
        {
            Output.WriteLine(line);
            Output.Flush();
        }

        // Whether a layout is on screen now: a section's layout while that section is current, or a
        // layout of its own (such as the pause menu).
        internal static bool IsShown(Layout layout)
        {
            GameSection owner = layout.Owner as GameSection;
            return owner == null || Engine.Game == null || Engine.Game.CurrentSection == owner;
        }

        internal static void SectionChanged(GameSection section)
        {
            WriteLine("== " + section.GetType().Name + ": " + (section.Layout != null ? section.Layout.Title : "") + " ==");
            if (section.Layout != null && section.Layout.ModalLine != null)
                WriteLine(section.Layout.ModalLine);
        }

        internal static void Look()
        {
            GameSection section = Engine.Game == null ? null : Engine.Game.CurrentSection;
            if (section == null)
            {
                WriteLine("-- (no section) --");
                return;
            }
            WriteLine("-- " + section.GetType().Name + ": " + (section.Layout != null ? section.Layout.Title : "") + " --");
            foreach (Scene scene in section.Scenes)
            {
                if (!scene.Enabled)
                    continue;
                LayoutScene layoutScene = scene as LayoutScene;
                if (layoutScene != null)
                {
                    if (layoutScene.Layout != section.Layout)
                        WriteLine("[" + layoutScene.Layout.Title + "]");
                    foreach (string line in layoutScene.Layout.ScreenLines())
                        WriteLine(line);
                    continue;
                }
                foreach (Element element in scene.Elements)
                    foreach (string text in Texts(element))
                        WriteLine("  " + text);
            }
            WriteLine("--");
        }

        // The texts of the visible text meshes (and button prompts) under an element.
        internal static IEnumerable<string> Texts(Element element)
        {
            if (element == null || !element.Visible)
                yield break;
            ButtonInstructionsNode instructions = element as ButtonInstructionsNode;
            if (instructions != null && instructions.Text.Length > 0)
                yield return instructions.Text;
            Item item = element as Item;
            if (item != null)
            {
                foreach (Mesh mesh in item.Meshes)
                {
                    TextMesh textMesh = mesh as TextMesh;
                    if (textMesh != null && !string.IsNullOrEmpty(textMesh.Text))
                        foreach (string line in textMesh.Text.Split('\n'))
                            if (line.Trim().Length > 0)
                                yield return line.Trim();
                }
            }
            Node node = element as Node;
            if (node != null)
                foreach (Element child in node.Elements)
                    foreach (string text in Texts(child))
                        yield return text;
        }
    }
}

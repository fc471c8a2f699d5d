// Stand-in for the engine's Barrage.GameUtils.Template.ButtonInstructionsNode: a node showing button
// prompts ("A: Continue"). It keeps the prompts as one text; nothing is drawn.
using System.Collections.Generic;
using Barrage.Elements;
using Barrage.GUI.Controls;

namespace Barrage.GameUtils.Template
{
    public class ButtonInstructionsNode : Node
    {
        public string Text { get; private set; } = "";

        public void SetInstructions(params KeyValuePair<ButtonInstructions.InstructionsButtons, string>[] instructions)
        {
            Text = ButtonInstructions.Format(instructions);
        }

        public void SetInstructions(List<KeyValuePair<ButtonInstructions.InstructionsButtons, string>> instructions)
        {
            Text = ButtonInstructions.Format(instructions);
        }
    }
}

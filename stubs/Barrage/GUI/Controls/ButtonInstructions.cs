// Stand-in for the engine's Barrage.GUI.Controls.ButtonInstructions: the button prompts of a screen
// ("B: Back / A: Next page"). ButtonToCharacter gives a button's glyph, here its plain name.
using System.Collections.Generic;
using Barrage.GUI;

namespace Barrage.GUI.Controls
{
    public class ButtonInstructions : Barrage.GUI.Control
    {
        public enum InstructionsButtons
        {
            A,
            B,
            X,
            Y,
            Start,
            Back,
            AButton,
            GreenButton,
            Confirm,
            RedButton,
            Cancel,
            PlayerSelect,
            ItemAction3,
        }

        public ButtonInstructions(Layout layout)
            : base(layout)
        {
        }

        public override string ControlType
        {
            get { return "ButtonInstructions"; }
        }

        public List<KeyValuePair<InstructionsButtons, string>> Instructions { get; } = new List<KeyValuePair<InstructionsButtons, string>>();

        public void ClearInstructions()
        {
            Instructions.Clear();
        }

        public void AddInstructions(InstructionsButtons button, string text)
        {
            Instructions.Add(new KeyValuePair<InstructionsButtons, string>(button, text));
        }

        public static string ButtonToCharacter(InstructionsButtons button)
        {
            switch (button)
            {
                case InstructionsButtons.A:
                case InstructionsButtons.AButton:
                case InstructionsButtons.GreenButton:
                case InstructionsButtons.Confirm:
                    return "A";
                case InstructionsButtons.B:
                case InstructionsButtons.RedButton:
                case InstructionsButtons.Cancel:
                    return "B";
                case InstructionsButtons.X:
                case InstructionsButtons.PlayerSelect:
                    return "X";
                case InstructionsButtons.Y:
                case InstructionsButtons.ItemAction3:
                    return "Y";
                case InstructionsButtons.Start:
                    return "Start";
                default:
                    return "Back";
            }
        }

        internal static string Format(IEnumerable<KeyValuePair<InstructionsButtons, string>> instructions)
        {
            List<string> parts = new List<string>();
            foreach (KeyValuePair<InstructionsButtons, string> instruction in instructions)
                parts.Add(ButtonToCharacter(instruction.Key) + ": " + instruction.Value);
            return string.Join(" / ", parts);
        }

        internal override IEnumerable<string> ScreenLines()
        {
            if (Instructions.Count > 0)
                yield return Format(Instructions);
        }
    }
}

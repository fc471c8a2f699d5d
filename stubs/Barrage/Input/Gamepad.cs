// Stand-in for the engine's Barrage.Input.Gamepad: one of the four pads of the console pad. The engine
// loop sets its buttons and left stick each frame from the pad commands; all four are connected.
// Vibration does nothing.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Barrage.Input
{
    public class Gamepad
    {
        private static readonly Gamepad[] pads = { new Gamepad(), new Gamepad(), new Gamepad(), new Gamepad() };

        public static bool VibrationEnabled { get; set; } = true;

        public static Gamepad Instance(PlayerIndex index)
        {
            return pads[(int)index];
        }

        public static bool AnyButtonPressed(Buttons button)
        {
            foreach (Gamepad pad in pads)
                if (pad.Pressed(button))
                    return true;
            return false;
        }

        private Buttons held;
        private Buttons previous;

        public bool Connected
        {
            get { return true; }
        }

        public Vector2 LeftStick { get; internal set; }

        public void vibrateFor(float leftMotor, float rightMotor, int milliseconds)
        {
        }

        public void StopVibration()
        {
        }

        // True on the frame the button goes down.
        internal bool Pressed(Buttons button)
        {
            return (held & button) != 0 && (previous & button) == 0;
        }

        // A new frame: the buttons held now replace those of the last frame.
        internal void NextFrame(Buttons buttons)
        {
            previous = held;
            held = buttons;
        }

        internal static void ResetAll()
        {
            foreach (Gamepad pad in pads)
            {
                pad.held = pad.previous = 0;
                pad.LeftStick = Vector2.Zero;
            }
        }
    }
}

// Stand-in for the engine's game loop and device: Run starts the game and runs frames of 1/60 s of
// game time, driven by the console pad's commands read from the input (one a line):
//   [N] a|b|x|y|start|back|up|down|left|right   pad N (1-4, default 1) presses the button for one
//                                                frame, then releases it for one frame
//   [N] stick X Y                                pad N's left stick stays at (X, Y), each -1..1
//   wait MS                                      MS milliseconds of game time pass
//   look                                         writes the screen
//   quit (or the end of the input)               ends the program
// A frame clocks the timers, reads the pad, steps the physics (when enabled) and runs the game's
// MainLoop. Output (the screen's lines) goes to the given writer.
using System;
using System.Globalization;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Barrage.GameUtils.Game;
using Barrage.Input;

namespace Barrage.Global
{
    public partial class Engine
    {
        public const double FrameMilliseconds = 1000.0 / 60.0;

        public static BaseGame Game { get; private set; }

        public void Run(BaseGame game)
        {
            Run(game, Console.In, Console.Out);
        }

        public void Run(BaseGame game, TextReader input, TextWriter output)
        {
            Game = game;
            ConsoleScreen.Output = output;
            GameMath.Random.Restart();
            Timer.RestartClock();
            Gamepad.ResetAll();
            Barrage.Input.Controls.Reset();

            game.LoadConfig();
            game.InitGame();
            game.SwitchSection();

            string line;
            while (!game.Finished && (line = input.ReadLine()) != null)
            {
                if (!Execute(line))
                    break;
            }
            output.Flush();
        }

        // Runs one pad command; false for quit.
        private static bool Execute(string line)
        {
            string[] words = line.Trim().ToLowerInvariant().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
                return true;

            int pad = 0;
            int first = 0;
            int number;
            if (int.TryParse(words[0], out number) && number >= 1 && number <= 4 && words.Length > 1)
            {
                pad = number - 1;
                first = 1;
            }

            string command = words[first];
            switch (command)
            {
                case "quit":
                    return false;
                case "look":
                    ConsoleScreen.Look();
                    return true;
                case "wait":
                    double milliseconds;
                    if (words.Length > first + 1 && double.TryParse(words[first + 1], NumberStyles.Float, CultureInfo.InvariantCulture, out milliseconds))
                    {
                        int frames = (int)Math.Round(milliseconds / FrameMilliseconds);
                        for (int i = 0; i < frames && !Game.Finished; i++)
                            Frame(pad, 0);
                        return true;
                    }
                    break;
                case "stick":
                    float x, y;
                    if (words.Length > first + 2
                        && float.TryParse(words[first + 1], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
                        && float.TryParse(words[first + 2], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
                    {
                        Gamepad.Instance((PlayerIndex)pad).LeftStick = new Vector2(MathHelper.Clamp(x, -1, 1), MathHelper.Clamp(y, -1, 1));
                        return true;
                    }
                    break;
                default:
                    Buttons button = ButtonOf(command);
                    if (button != 0)
                    {
                        Microsoft.Xna.Framework.GamerServices.Guide.RequestingPad = (PlayerIndex)pad;
                        Frame(pad, button);
                        if (!Game.Finished)
                            Frame(pad, 0);
                        return true;
                    }
                    break;
            }
            ConsoleScreen.WriteLine("? " + line.Trim());
            return true;
        }

        private static Buttons ButtonOf(string name)
        {
            switch (name)
            {
                case "a": return Buttons.A;
                case "b": return Buttons.B;
                case "x": return Buttons.X;
                case "y": return Buttons.Y;
                case "start": return Buttons.Start;
                case "back": return Buttons.Back;
                case "up": return Buttons.DPadUp;
                case "down": return Buttons.DPadDown;
                case "left": return Buttons.DPadLeft;
                case "right": return Buttons.DPadRight;
                default: return 0;
            }
        }

        // One frame of 1/60 s with pad number pad holding button (0: nothing held).
        private static void Frame(int pad, Buttons button)
        {
            Timer.AdvanceClock(FrameMilliseconds);
            for (int i = 0; i < 4; i++)
                Gamepad.Instance((PlayerIndex)i).NextFrame(i == pad ? button : 0);
            if (Physics.Enabled)
                Physics.Update((float)(FrameMilliseconds / 1000.0));
            Game.MainLoop();
        }
    }
}

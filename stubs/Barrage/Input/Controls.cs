// Stand-in for the engine's Barrage.Input.Controls: the game's view of the four pads, with the player
// binding (SetIndex, SetIndices, ClearIndices, IgnoreIndices and the forced index). Calls without an
// index listen to the bound pads (any pad when none is bound); calls with an index read that pad.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Barrage.Input
{
    public static class Controls
    {
        private static readonly List<PlayerIndex> playerIndices = new List<PlayerIndex>(4);
        private static PlayerIndex? forcedIndex;

        public static List<PlayerIndex> PlayerIndices
        {
            get { return playerIndices; }
        }

        public static bool IgnoreIndices { get; set; }

        public static void SetIndex(PlayerIndex index)
        {
            playerIndices.Clear();
            playerIndices.Add(index);
        }

        public static void SetIndices(List<PlayerIndex> indices)
        {
            List<PlayerIndex> copy = new List<PlayerIndex>(indices);
            playerIndices.Clear();
            playerIndices.AddRange(copy);
        }

        public static void ClearIndices()
        {
            playerIndices.Clear();
        }

        public static void SetForcedPlayerIndex(PlayerIndex index)
        {
            forcedIndex = index;
        }

        public static void ClearForcedPlayerIndex()
        {
            forcedIndex = null;
        }

        public static bool ButtonA() { PlayerIndex who = PlayerIndex.One; return Pressed(Buttons.A, ref who); }
        public static bool ButtonA(PlayerIndex index) { return Gamepad.Instance(index).Pressed(Buttons.A); }
        public static bool ButtonB() { PlayerIndex who = PlayerIndex.One; return Pressed(Buttons.B, ref who); }
        public static bool ButtonB(PlayerIndex index) { return Gamepad.Instance(index).Pressed(Buttons.B); }
        public static bool ButtonX() { PlayerIndex who = PlayerIndex.One; return Pressed(Buttons.X, ref who); }
        public static bool ButtonX(ref PlayerIndex who) { return Pressed(Buttons.X, ref who); }
        public static bool ButtonY(ref PlayerIndex who) { return Pressed(Buttons.Y, ref who); }
        public static bool Start() { PlayerIndex who = PlayerIndex.One; return Pressed(Buttons.Start, ref who); }
        public static bool Start(PlayerIndex index) { return Gamepad.Instance(index).Pressed(Buttons.Start); }
        public static bool Start(ref PlayerIndex who) { return Pressed(Buttons.Start, ref who); }
        public static bool Back() { PlayerIndex who = PlayerIndex.One; return Pressed(Buttons.Back, ref who); }
        public static bool Left(PlayerIndex index) { return Gamepad.Instance(index).Pressed(Buttons.DPadLeft); }
        public static bool Right(PlayerIndex index) { return Gamepad.Instance(index).Pressed(Buttons.DPadRight); }

        public static Vector2 Movement(PlayerIndex index)
        {
            return Gamepad.Instance(index).LeftStick;
        }

        // Whether a call without an index listens to this pad.
        private static bool Listens(PlayerIndex index)
        {
            if (IgnoreIndices)
                return true;
            if (forcedIndex.HasValue)
                return index == forcedIndex.Value;
            return playerIndices.Count == 0 || playerIndices.Contains(index);
        }

        // A press of the button by a pad listened to; who is set to that pad.
        internal static bool Pressed(Buttons button, ref PlayerIndex who)
        {
            for (int i = 0; i < 4; i++)
            {
                PlayerIndex index = (PlayerIndex)i;
                if (Listens(index) && Gamepad.Instance(index).Pressed(button))
                {
                    who = index;
                    return true;
                }
            }
            return false;
        }

        internal static void Reset()
        {
            playerIndices.Clear();
            forcedIndex = null;
            IgnoreIndices = false;
        }
    }
}

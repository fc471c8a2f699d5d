/*
 * Shows a spinning "Fox" pot marker over the pot that FoxVersusMode reports as FoxPot. In Fox
 * versus mode, the marker is hidden while there is no such pot and otherwise follows the pot's
 * world position; in other modes, its visibility and motion are left as they were.
 */
using Barrage;
using AvatarBump.Items.Meshes;
using AvatarBump.Logic.Mode.Versus;
using AvatarBump.Logic.Mode.Versus.VersusModes;
using AvatarBump.Logic.Mode;
using Microsoft.Xna.Framework;
using Barrage.Global.Timing;
using Barrage.Global;
using AvatarBump.Logic;

namespace AvatarBump.Items.Game
{
    class FoxMarkerItem : Item
    {
        public FoxMarkerItem()
        {
            addMesh(new PotMarkerMesh("Fox", 0.9f));
        }

        protected override void DoUpdate()
        {
            if (GameManager.GameMode == GameMode.Versus)
            {
                VersusGameData data = GameManager.CurrentGame as VersusGameData;
                if (data.VersusMode == VersusGameMode.Fox)
                {
                    FoxVersusMode modeData = data.ModeData as FoxVersusMode;
                    Pot pot = modeData.FoxPot;

                    Visible = pot != null;
                    if (pot != null)
                    {
                        // The angle is the total elapsed seconds, so the marker turns one radian
                        // per second about the vertical axis.
                        Motion.Rotation = Quaternion.CreateFromAxisAngle(Vector3.Up, Timer.DefaultTimer.TotalTimeSeconds);
                        Motion.Translation = pot.WorldPosition;
                    }
                }
            }
            base.DoUpdate();
        }
    }
}

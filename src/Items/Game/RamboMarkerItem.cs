/*
 * Shows a spinning marker above the pot that is currently the Rambo in the Rambo versus mode. On
 * each update it reads the Rambo pot from the current versus game's mode data. It hides the marker
 * while there is no such pot; otherwise it places the marker on that pot and turns it about the up
 * axis.
 */
using Barrage;
using AvatarBump.Items.Meshes;
using AvatarBump.Logic.Mode;
using AvatarBump.Logic.Mode.Versus;
using AvatarBump.Logic.Mode.Versus.VersusModes;
using Microsoft.Xna.Framework;
using Barrage.Global;
using AvatarBump.Logic;
using Microsoft.Xna.Framework.Graphics;
using Barrage.Meshes.Font;

namespace AvatarBump.Items.Game
{
    class RamboMarkerItem : Item
    {
        public RamboMarkerItem() : base()
        {
            addMesh(new PotMarkerMesh("Rambo", 0.9f));

        }
        protected override void DoUpdate()
        {
           

            if (GameManager.GameMode == GameMode.Versus)
            {
                VersusGameData data = GameManager.CurrentGame as VersusGameData;

                if (data.VersusMode == VersusGameMode.Rambo)
                {
                    RamboVersusMode ramboMode = data.ModeData as RamboVersusMode;



                    Pot ramboPot = ramboMode.RamboPot;
                    // Visibility is refreshed on every update, so the marker disappears as soon as
                    // RamboPot becomes null.
                    Visible = ramboPot != null;
                    if (ramboPot != null)
                    {
                        // The angle is the elapsed seconds, giving one radian of turn per second.
                        Motion.Rotation = Quaternion.CreateFromAxisAngle(Vector3.Up, Timer.DefaultTimer.TotalTimeSeconds);
                        Motion.Translation = ramboPot.WorldPosition;

                    }
                }
            }

            base.DoUpdate();
        }
    }
}

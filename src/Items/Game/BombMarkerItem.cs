/*
 * Shows a spinning marker above the pot that currently holds the bomb in the Bomb versus mode. On
 * each update it reads the bomb pot from the current versus game's mode data. It hides the marker
 * while no pot holds the bomb; otherwise it moves the marker onto that pot and turns it about the
 * up axis.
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
    class BombMarkerItem : Item
    {
        public BombMarkerItem() : base()
        {
            addMesh(new PotMarkerMesh("Bomb", 0.9f));

        }

        protected override void DoUpdate()
        {
            if (GameManager.GameMode == GameMode.Versus)
            {
                VersusGameData data = GameManager.CurrentGame as VersusGameData;

                if (data.VersusMode == VersusGameMode.Bomb)
                {
                    BombVersusMode bombMode = data.ModeData as BombVersusMode;



                    Pot bombPot = bombMode.BombPot;
                    // Visibility is set on every update, so the marker hides as soon as BombPot
                    // becomes null.
                    Visible = bombPot != null;
                    if (bombPot != null)
                    {
                        Motion.Translation = bombPot.WorldPosition;
                        // The angle is the total elapsed seconds, so the marker turns one radian
                        // per second.
                        Motion.Rotation = Quaternion.CreateFromAxisAngle(Vector3.Up, Timer.DefaultTimer.TotalTimeSeconds);
                    }
                }
            }

            base.DoUpdate();
        }
    }
}

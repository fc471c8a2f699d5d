/*
 * Draws a spinning marker over the pot that holds the tag in a Tag versus match, and hides the
 * marker when no pot holds it.
 */
using Barrage;
using Barrage.Global;
using AvatarBump.Items.Meshes;
using Microsoft.Xna.Framework;
using AvatarBump.Logic;
using AvatarBump.Logic.Mode.Versus.VersusModes;
using AvatarBump.Logic.Mode.Versus;
using AvatarBump.Logic.Mode;

namespace AvatarBump.Items.Game
{
    class TagMarkerItem : Item
    {
        public TagMarkerItem()
        {
            addMesh(new PotMarkerMesh("Tag", 0.9f));
        }

        protected override void DoUpdate()
        {
            // Update the item
            if (GameManager.GameMode == GameMode.Versus)
            {
                VersusGameData game = GameManager.CurrentGame as VersusGameData;

                if (game.VersusMode == VersusGameMode.Tag)
                {
                    TagVersusMode data = game.ModeData as TagVersusMode;

                    Pot pot = data.TagPot;

                    // Visibility follows the tag holder every frame, so the marker disappears
                    // whenever the mode reports no tagged pot.
                    Visible = (pot != null);
                    if (pot != null)
                    {
                        // The angle is the total elapsed seconds, so the marker turns about the
                        // vertical axis at one radian per second.
                        Motion.Rotation = Quaternion.CreateFromAxisAngle(Vector3.Up, Barrage.Global.Timer.DefaultTimer.TotalTimeSeconds);
                        Motion.Translation = pot.WorldPosition;
                    }
                }
            }

            // Update passing forward
            base.DoUpdate();
        }
    }
}

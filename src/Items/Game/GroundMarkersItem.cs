/*
 * Builds one ground marker mesh in the constructor and never changes it afterward. It holds nine
 * markers: a player-coloured spot at each of the four spawn positions, four dark grey spots on the
 * item spawn ring, and a magenta spot at the centre, each with a random rotation.
 */
using Barrage;
using Microsoft.Xna.Framework;
using Barrage.Global;
using AvatarBump.Items.Meshes;
using Barrage.GameUtils.Player;
using Microsoft.Xna.Framework.Graphics;
using AvatarBump.Logic.Mode.Versus;
using AvatarBump.Logic.Mode;
using AvatarBump.Logic.Mode.Versus.VersusModes;
using Barrage.Global.Timing;

namespace AvatarBump.Items.Game
{
    class GroundMarkersItem : Item
    {
        public GroundMarkersItem()
        {
            // The capacity, 1 + 4 + 4, matches the nine AddMarker calls below.
            GroundMarkerMesh groundMarkers = new GroundMarkerMesh(1 + 4 + 4);


            // Bright player spots
            for (int i = 0; i < 4; i++)
            {
                Vector2 pos = Logic.GameGlobals.PlayerSpawnPosition((PlayerIndex)i);
                // The 2D spawn position maps onto the ground plane, with its y becoming world -Z.
                groundMarkers.AddMarker(new Vector3(pos.X, 0.0f, -pos.Y), Player.GetPlayerColor((PlayerIndex)i), GameMath.RandomAngle(), 0.765f);
            }

            // Dark circle
            for (int i = 0; i < 4; i++)
            {
                // For i = 0..3 the angles are π, π/2, 0 and -π/2, each at ArenaItemSpawnDistance
                // from the centre.
                Vector2 pos = GameMath.VectorFromAngle(MathHelper.PiOver2 * (2 - i), Logic.GameGlobals.ArenaItemSpawnDistance);
                groundMarkers.AddMarker(new Vector3(pos.X, 0.0f, -pos.Y), new Color((byte)64, (byte)64, (byte)64), GameMath.RandomAngle(), 0.595f);
            }

            // Center spot
            groundMarkers.AddMarker(Vector3.Zero, new Color((byte)255, (byte)000, (byte)255), GameMath.RandomAngle(), 0.595f);

            groundMarkers.Update();
            addMesh(groundMarkers);
        }
    }
}

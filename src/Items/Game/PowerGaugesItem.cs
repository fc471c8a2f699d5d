/*
 * Redraws a power gauge for each player-controlled pot on the stage by rebuilding one shared gauge
 * mesh from scratch on every update.
 */
using Barrage;

using AvatarBump.Logic;
using AvatarBump.Items.Meshes;

namespace AvatarBump.Items.Game
{
    class PowerGaugesItem : Item
    {
        Stage stage;
        PowerGaugeMesh mesh;

        public PowerGaugesItem(Stage stage)
        {
            this.stage = stage;

            mesh = new PowerGaugeMesh(10);
            addMesh(mesh);
        }

        protected override void DoUpdate()
        {
            // Clearing first keeps gauges from earlier frames from piling up, so only pots present
            // this frame are drawn.
            mesh.ClearGauges();
            
            for (int i = 0; i < stage.Pots.Count; i++)
            {
                Pot pot = stage.Pots[i];

                // Pots that are not PlayerPot get no gauge.
                if (pot is PlayerPot)
                    mesh.AddGauge(pot.WorldPosition, pot.PotSelection.Color, pot.PowerGauge);
            }

            mesh.Update();
            base.DoUpdate();
        }
    }
}

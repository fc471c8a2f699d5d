/*
 * Draws all stage power-ups through one PowerUpMesh. Each DoUpdate empties the mesh's PowerUpList
 * and adds one entry per power-up, holding its time offset, a translation to its world position,
 * and its type cast to an int as the model index.
 */
using Barrage;
using Barrage.Meshes;
using Microsoft.Xna.Framework;

namespace AvatarBump.Items.Game
{
    class PowerUpItem : Barrage.Item
    {
        PowerUpMesh mesh;
        Logic.Stage stage;

        Motion tempMotion = new Motion();
        public PowerUpItem(Logic.Stage stage)
        {
            this.stage = stage;

            mesh = new PowerUpMesh();
            addMesh(mesh);
        }

        protected override void DoUpdate()
        {
            var list = mesh.PowerUpList;
            list.Clear();

            foreach (var item in stage.PowerUps)
            {
                PowerUpMesh.PowerUpData data = new PowerUpMesh.PowerUpData();
                data.timeOffset = item.TimeOffset;
                data.matrix = Matrix.CreateTranslation(item.WorldPosition);
                data.modelIndex = (int)item.PowerUpType;
                list.Add(data);
            }

            base.DoUpdate();
        }
    }
}

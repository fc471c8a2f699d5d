/*
 * Draws every stage dummy item as an instance of one shared mesh. Each update clears the instances
 * and adds one per dummy at its world position, spun about the vertical axis by total elapsed
 * seconds, so all dummies turn in step; UpdateData then runs before the base update.
 */
using Barrage;
using Barrage.Meshes;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Barrage.Global;

namespace AvatarBump.Items.Game
{
    class LootItem : Barrage.Item
    {
        InstancedMesh itemMesh;
        Logic.Stage stage;

        /// <summary>
        /// One Motion object is refilled for each dummy and passed to AddInstance, so no new Motion
        /// is created per instance.
        /// </summary>
        Motion tempMotion = new Motion();
        public LootItem(Logic.Stage stage)
        {
            this.stage = stage;

            itemMesh = new InstancedMesh("Catcher/catcher");
            itemMesh.Diffuse = Color.White;
            itemMesh.FirstMaterial.Ambient = Color.White;
            itemMesh.FirstMaterial.Specular = Color.White;

            addMesh(itemMesh);
        }

        protected override void DoUpdate()
        {
            itemMesh.ClearInstances();
            foreach (var item in stage.DummyItems)
            {
                tempMotion.Translation = item.WorldPosition;
                tempMotion.Rotation = Quaternion.CreateFromAxisAngle(Vector3.Up,
                    Timer.DefaultTimer.TotalTimeSeconds);

                itemMesh.AddInstance(tempMotion, true);
            }

            itemMesh.UpdateData();
            base.DoUpdate();
        }
    }
}

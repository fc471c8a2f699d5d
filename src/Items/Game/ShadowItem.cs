/*
 * Draws a blob shadow under every pot, every enabled dummy item and every power-up on the stage.
 * Each frame the instanced shadow mesh is emptied, then given one translation per object at its
 * current world position, and then committed with UpdateData.
 */
namespace AvatarBump.Items.Game
{
    using AvatarBump.Logic;
    using Barrage;
    using Barrage.Elements;
    using Barrage.Meshes;
    using Microsoft.Xna.Framework;

    internal class ShadowItem : Item
    {
        private InstancedMesh shadowMesh;

        private Stage stage;

        public ShadowItem(Stage stage)
        {
            this.shadowMesh = new InstancedMesh("blobShadow", 64);
            this.shadowMesh.Shader = Barrage.Shaders.ShaderManager.Shaders["Shadow"];
            this.addMesh(this.shadowMesh);

            this.stage = stage;
        }

        protected override void DoUpdate()
        {
            // Rebuilding from scratch each frame keeps shadows from objects that have been removed
            // or moved from lingering.
            this.shadowMesh.ClearInstances();

            foreach (Pot pot in this.stage.Pots)
            {
                this.shadowMesh.AddInstance(
                    Matrix.CreateTranslation(pot.WorldPosition),
                    true);
            }

            // Disabled dummy items cast no shadow.
            foreach (DummyItem item in this.stage.DummyItems)
            {
                if (item.Enabled)
                {
                    this.shadowMesh.AddInstance(
                        Matrix.CreateTranslation(item.WorldPosition),
                        true);
                }
            }

            foreach (PowerUp powerUp in this.stage.PowerUps)
            {
                this.shadowMesh.AddInstance(
                    Matrix.CreateTranslation(powerUp.WorldPosition),
                    true);
            }

            // Called after all the instances are added, so the mesh draws this frame's set.
            this.shadowMesh.UpdateData();

            base.DoUpdate();
        }
    }
}

/*
 * Places a ground mesh in the scene whose texture the owner can swap at any time through a
 * write-only property that assigns it to the mesh's first material.
 */
namespace AvatarBump.Items.Game
{
    using AvatarBump.Meshes;
    using Barrage;
    using Microsoft.Xna.Framework.Graphics;

    internal class GroundReflectionItem : Item
    {
        private GroundMesh mesh;

        public GroundReflectionItem()
        {
            this.mesh = new GroundMesh();
            this.addMesh(this.mesh);
        }

        public Texture2D Texture
        {
            set { this.mesh.FirstMaterial.Texture = value; }
        }

        protected override void DoUpdate()
        {
            base.DoUpdate();
        }
    }
}

/*
 * Shows a spinning fox model at the position of the DummyItem it wraps, and only while that item
 * has not been released.
 */
using Barrage;
using AvatarBump.Logic;
using Barrage.Meshes;
using Barrage.Global;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace AvatarBump.Items.Game
{
    /// <summary>
    /// Each update copies the item's world position onto the mesh and spins it about the up axis;
    /// once the item is released, the fox is hidden.
    /// </summary>
    class FoxItem : Item
    {
        private Mesh itemMesh;
        private DummyItem item;
        public FoxItem(DummyItem di)
        {
            item = di;
            itemMesh = MeshManager.Meshes["Fox/fox"];
            // All lighting colours of the fox mesh are set to white so the model is drawn with its
            // own texture colours.
            itemMesh.Diffuse = Color.White;
            itemMesh.FirstMaterial.Ambient = Color.White;
            itemMesh.FirstMaterial.Specular = Color.White;

            addMesh(itemMesh);
        }

        protected override void DoUpdate()
        {
            if (!item.Released)
            {
                Visible = true;
                Motion.Translation = item.WorldPosition;
                // The angle is the total elapsed time in seconds, used as radians, so the model
                // turns about one radian per second.
                Motion.Rotation = Quaternion.CreateFromAxisAngle(Vector3.Up, Timer.DefaultTimer.TotalTimeSeconds);
            }
            else
            {
                Visible = false;
            }

            base.DoUpdate();
        }

    }
}

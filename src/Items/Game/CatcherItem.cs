/*
 * Scene item that draws a white-tinted catcher mesh for a logic-side dummy item. On each update it
 * follows the dummy's world position while spinning about the up axis, and it hides once the dummy
 * is released.
 */
namespace AvatarBump.Items.Game {
    class CatcherItem : Barrage.Item {
        Barrage.Mesh itemMesh;
        Logic.DummyItem item;

        public CatcherItem(Logic.DummyItem di) {
            this.item = di;
            itemMesh = Barrage.Meshes.MeshManager.Meshes["Catcher/catcher"];
            itemMesh.Diffuse = Microsoft.Xna.Framework.Color.White;
            itemMesh.FirstMaterial.Ambient = Microsoft.Xna.Framework.Color.White;
            itemMesh.FirstMaterial.Specular = Microsoft.Xna.Framework.Color.White;
            addMesh(itemMesh);
        }

        protected override void DoUpdate() {
            if (!item.Released) {
                Visible = true;
                motion.Translation = item.WorldPosition;
                // The angle equals total elapsed seconds, so the catcher turns one radian per
                // second.
                motion.Rotation = Microsoft.Xna.Framework.Quaternion.CreateFromAxisAngle(Microsoft.Xna.Framework.Vector3.Up, Barrage.Global.Timer.DefaultTimer.TotalTimeSeconds);
            } else
                Visible = false;
            base.DoUpdate();
        }
    }
}

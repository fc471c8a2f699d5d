/*
 * Draws a pickup mesh that follows a DummyItem's world position while that item is not released,
 * and hides it once the item is released. The constructor takes the "ArcadeExtraLife/body" mesh
 * from the mesh manager and sets its material to white with shininess 40. Each update rebuilds the
 * pickup's bob, spin and pulse from the default timer before the base update runs.
 */
using System;
using AvatarBump.Logic;
using Barrage;
using Barrage.Meshes;
using Barrage.Global;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace AvatarBump.Items.Game
{
    class ArcadeExtraLifeItem : Item
    {
        public ArcadeExtraLifeItem(DummyItem di)
        {
            item = di;

            itemMesh = MeshManager.Meshes["ArcadeExtraLife/body"];
            itemMesh.FirstMaterial.Ambient = Color.White;
            itemMesh.FirstMaterial.Diffuse = Color.White;
            itemMesh.FirstMaterial.Specular = Color.White;
            itemMesh.FirstMaterial.Shininess = 40;

            addMesh(itemMesh);
        }

        protected override void DoUpdate()
        {
            if (!item.Released)
            {
                Visible = true;

                // The lift above the item is 0.1 + 0.1·sin(0.71·t), so it stays between 0 and 0.2;
                // at sin = -1 the mesh sits exactly at the item's position.
                motion.Translation = item.WorldPosition + new Vector3(0, 0.1f + 0.1f * (float)Math.Sin(Timer.DefaultTimer.TotalTimeSeconds * 0.71f), 0);
                motion.Rotation = Quaternion.CreateFromAxisAngle(Vector3.Up, 1.75f * Timer.DefaultTimer.TotalTimeSeconds);
                // Uniform scale is 1 + 0.1·sin(2.5·t), so the pickup pulses between 0.9 and 1.1,
                // faster than it bobs.
                motion.Scale = new Vector3(1.0f + 0.1f * (float)Math.Sin(Timer.DefaultTimer.TotalTimeSeconds * 2.5f));
            }
            else
            {
                Visible = false;
            }

            base.DoUpdate();
        }

        private Mesh itemMesh;
        private DummyItem item;
    }
}

/*
 * Builds the belt prop from the registered "Belt" mesh. It gives the mesh white lighting colours,
 * the BaseNormalMap shader and a diffuse and a normal texture from the stage's background data. On
 * each update it spins the belt about the vertical axis at a rate tied to the stage timer.
 */
using System;
using System.Linq;
using Barrage;
using Barrage.Meshes;
using Microsoft.Xna.Framework.Graphics;
using Barrage.Shaders;
using Barrage.Textures;
using Microsoft.Xna.Framework;
using Barrage.Global;
using Barrage.Physics;

namespace AvatarBump.Items.Game
{
    class BeltItem : Item
    {
        AvatarBump.Logic.Stage stage;

        public BeltItem(AvatarBump.Logic.Stage stage, AvatarBump.Logic.BackgroundData bgData)
            : base()
        {
            this.stage = stage;
            


            Mesh mesh = MeshManager.Meshes["Belt"];
            mesh.FirstMaterial.Diffuse = Color.White;
            mesh.FirstMaterial.Specular = Color.White;
            mesh.FirstMaterial.Ambient = Color.White;
            mesh.Shader = ShaderManager.Shaders["BaseNormalMap"];
            mesh.FirstMaterial.Texture = TextureManager.LoadTexture(bgData.BeltPath, true);
            // When there are fewer than two texture slots, one null slot is appended. Slot 1 is
            // then given the normal map, which is loaded from the same path with an "_N" suffix.
            if (mesh.FirstMaterial.Textures.Count < 2)
                mesh.FirstMaterial.Textures.Add(null);
            mesh.FirstMaterial.Textures[1] = TextureManager.LoadTexture(bgData.BeltPath + "_N", true);
            mesh.FirstMaterial.Shininess = 20;
            
            addMesh(mesh);
        }

        protected override void DoUpdate()
        {
            // The angle is the turn speed times the total elapsed seconds, so the orientation is
            // absolute and not accumulated per frame. For example, a speed of 0.5 at 4 s gives a
            // yaw of 2 radians.
            Motion.Rotation = Quaternion.CreateFromYawPitchRoll(Logic.GameGlobals.BeltTurnSpeed * stage.Timer.TotalTimeSeconds, 0, 0);
            base.DoUpdate();
        }
    }
}

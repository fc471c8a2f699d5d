/*
 * Draws every power-up on the stage with one instanced mesh per power-up type. Each mesh shares
 * the power-up model but has its own texture. Callers fill PowerUpList with a matrix, a model
 * index and a time offset for each power-up. Each Render rebuilds every mesh's instances from that
 * list, adds a small sway and pulse, then uploads and draws each mesh under the given motion.
 */
using System.Collections.Generic;
using System;
using Barrage.GameUtils.Logic;
using Barrage.Global;
using Barrage.Meshes.Instanced;
using Barrage;
using Barrage.Meshes;
using Microsoft.Xna.Framework;
using Barrage.Content;
using Microsoft.Xna.Framework.Graphics;
using Barrage.Textures;

using Barrage.Shaders;
using Barrage.Meshes.Utils;
using AvatarBump.Logic;

namespace AvatarBump.Items.Game
{
    class PowerUpMesh : Mesh
    {
        #region PowerUpData struct

        /// <summary>
        /// modelIndex selects the entry in powerUpMeshes, which matches the PowerUpType value.
        /// timeOffset shifts the phase of both sine waves so that power-ups do not move in step.
        /// </summary>
        public struct PowerUpData
        {
            public Matrix matrix;
            public int modelIndex;
            public float timeOffset;
        }


        #endregion

        private List<InstancedMesh> powerUpMeshes = new List<InstancedMesh>();
        public List<PowerUpData> PowerUpList { get { return powerUpData; } }

        private List<PowerUpData> powerUpData = new List<PowerUpData>(20);
        private void addPowerUp(PowerUpType pType)
        {
            InstancedMesh pMesh = new InstancedMesh("PowerUps/PowerUp");
            powerUpMeshes.Add(pMesh);


            pMesh.FirstMaterial.Ambient = Color.White;
            pMesh.FirstMaterial.Diffuse = Color.White;
            pMesh.FirstMaterial.Shininess = 40.0f;
            pMesh.FirstMaterial.Texture = TextureManager.LoadTexture("Models/PowerUps/Textures/" + pType.ToString());
            pMesh.Shader = ShaderManager.Shaders["PowerUp"];
          
        }


        public PowerUpMesh()
        {

            // Meshes are added in enum order from 0 up to Count, so a mesh's list position equals
            // its PowerUpType value.
            for (int i = 0; i < (int)PowerUpType.Count; ++i)
                addPowerUp((PowerUpType)i);

        }


        Motion tempMotion = new Motion();
        public override void Render(Motion motion)
        {
            tempMotion.Parent = motion;

            foreach (InstancedMesh pMesh in powerUpMeshes)
            {
                // Instances are rebuilt from powerUpData on every render, so the previous frame's
                // instances must be dropped first.
                pMesh.ClearInstances();
            }

            foreach (PowerUpData powUp in powerUpData)
            {
                tempMotion.Matrix = powUp.matrix;


                tempMotion.Update();


                // The sway swings up to 0.2 radians of yaw either way at four radians of phase per
                // second; for example, sin = 1 gives a yaw of 0.2.
                float val = 0.2f * (float)Math.Sin( Timer.DefaultTimer.TotalTimeSeconds * 4f + powUp.timeOffset);

                tempMotion.Rotation = Quaternion.CreateFromYawPitchRoll(val , 0f, 0f);


                // The scale pulses between 0.9 and 1.1 on all axes at a slower 2.5 radians per
                // second.
                tempMotion.Scale = new Vector3(1.0f + 0.1f * (float)Math.Sin(Timer.DefaultTimer.TotalTimeSeconds * 2.5f + powUp.timeOffset));
                powerUpMeshes[powUp.modelIndex].AddInstance(tempMotion, true);
            }

            foreach (InstancedMesh pMesh in powerUpMeshes)
            {
                pMesh.UpdateData();
                pMesh.Render(motion);
            }

        }
    }
}

/*
 * Builds a menu background as a lazily created single instance: a random background texture, two
 * randomly chosen avatar pictures, ground rays, a spark particle emitter, a large rays rectangle
 * and a black shaded rectangle. Each avatar texture is picked by listing the .xnb files named
 * Left* or Right* in the content folder. Update then makes both avatars sway and pulse over time,
 * using the default timer.
 */
using System;
using System.IO;
using Barrage;
using Barrage.Elements.Cameras;
using Barrage.Elements.Lights;
using Barrage.Elements.Materials;
using Barrage.GUI;
using Barrage.GUI.Controls;
using Barrage.Global;
using Barrage.Input;
using Barrage.Items;
using Barrage.Items._2D;
using Barrage.Items._2DText;
using Barrage.Meshes;
using Barrage.Meshes._3D;
using Barrage.Meshes._3DText;
using Barrage.Particles;
using Barrage.Scenes;
using Barrage.Shaders;
using Barrage.Textures;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Rectangle = Barrage.Items._2D.Rectangle;

namespace AvatarBump.Scenes
{
    class BGScene : Scene2D
    {
        static BGScene instance;
        public static BGScene Instance
        {
            get
            {
                // Created on first access; the protected constructor leaves Instance as the way to
                // get the scene from outside the class hierarchy.
                if (instance == null)
                    instance = new BGScene();
                return instance;
            }
        }

        Sized2DRectangleMesh leftAvatarRectangle;
        Item leftAvatarRectangleItem;

        Sized2DRectangleMesh rightAvatarRectangle;
        Item rightAvatarRectangleItem;

        protected BGScene()
            : base()
        {
            Rectangle backgroundRect =
                new Rectangle(TextureManager.Textures["GUI/MenuBG"+GameMath.Random.Next(1,5)], Camera2D.PseudoBackBufferSize);
            Add(backgroundRect);

            Rectangle rays = new Rectangle(new Vector2(560, 180), Color.White);
            rays.Mesh.Shader = ShaderManager.Shaders["BGGroundRays"];
            Add(rays);

            string path = Engine.ContentManager.RootDirectory + "/Textures/GUI/BGAvatars/";
            DirectoryInfo info = new DirectoryInfo(path);
            // At least one Left*.xnb file, and below at least one Right*.xnb file, must exist, or
            // indexing the empty array throws.
            FileInfo[] files = info.GetFiles("Left*.xnb");
            int fileIndex = GameMath.Random.Next(files.Length);
            string textureName = files[fileIndex].Name;
            // Removing the last four characters strips the ".xnb" extension, because content is
            // loaded by asset name without it.
            textureName = textureName.Substring(0, textureName.Length - 4);
            Texture2D leftAvatar = TextureManager.LoadTexture("Textures/GUI/BGAvatars/" + textureName, false);
            files = info.GetFiles("Right*.xnb");
            fileIndex = GameMath.Random.Next(files.Length);
            textureName = files[fileIndex].Name;
            textureName = textureName.Substring(0, textureName.Length - 4);
            Texture2D rightAvatar = TextureManager.LoadTexture("Textures/GUI/BGAvatars/" + textureName, false);

            leftAvatarRectangle = new Sized2DRectangleMesh(new Vector2(leftAvatar.Width, leftAvatar.Height), leftAvatar);
            leftAvatarRectangle.Shader = ShaderManager.Shaders["BGAvatarShadow"];
            // The translation below subtracts the same 0.35 × height amount that is set as the
            // mesh offset, so the two terms balance while the sway rotation is applied to the
            // item.
            leftAvatarRectangle.Offset = new Vector2(0, leftAvatar.Height * 0.35f);
            leftAvatarRectangleItem = new Item(leftAvatarRectangle);
            leftAvatarRectangleItem.Motion.Translation =
                new Vector3(-Camera2D.PseudoBackBufferWidth * 0.225f, -leftAvatar.Height * 0.35f - Camera2D.PseudoBackBufferHeight * 0.025f, 0);
            Add(leftAvatarRectangleItem);

            rightAvatarRectangle = new Sized2DRectangleMesh(new Vector2(rightAvatar.Width, rightAvatar.Height), rightAvatar);
            rightAvatarRectangle.Shader = ShaderManager.Shaders["BGAvatarShadow"];
            rightAvatarRectangle.Offset = new Vector2(0, rightAvatar.Height * 0.35f);
            rightAvatarRectangleItem = new Item(rightAvatarRectangle);
            rightAvatarRectangleItem.Motion.Translation =
                new Vector3(-Camera2D.PseudoBackBufferWidth * 0.1f, -rightAvatar.Height * 0.35f - Camera2D.PseudoBackBufferHeight * 0.05f, 0);
            Add(rightAvatarRectangleItem);

            // The rays and the emitter below are placed relative to the right avatar's height, so
            // they stay at its feet whichever texture was picked.
            rays.Motion.Translation =
                new Vector3(-Camera2D.PseudoBackBufferWidth * 0.15f, -Camera2D.PseudoBackBufferHeight * 0.025f - rightAvatar.Height*0.4f, 0);
            ParticleEmitter pe = new ParticleEmitter(TextureManager.Textures["Spark"], 150);
            pe.birthRate = 60;
            pe.lifespan = 1.5f;
            pe.linearSizeVariation = 0;
            pe.quadraticSizeVariation = 0;
            pe.randomOrigin = new Vector3(15, 15, 0);
            pe.baseSpeed = new Vector3(0, 75, 0);
            pe.randomSpeed = new Vector3(175, 75, 0);
            pe.colorVariation = new Vector3(-0.75f, -0.75f, 0);
            pe.linearSizeVariation = 5000;
            pe.gravity = new Vector3(0, -75, 0);
            pe.baseColor = new Vector3(1, 1, 0);
            pe.Motion.Translation =
                new Vector3(-Camera2D.PseudoBackBufferWidth * 0.2f, -Camera2D.PseudoBackBufferHeight * 0.025f - rightAvatar.Height * 0.4f, 0);
            pe.baseSize = 20000;
            Add(pe);

            // The 4096 × 4096 rays rectangle is much larger than the screen and is centred at 80%
            // of the width and 60% of the height.
            Vector2 raysCenter = new Vector2(Camera2D.PseudoBackBufferWidth * 0.8f, Camera2D.PseudoBackBufferHeight * 0.6f);
            Rectangle bigRays = new Rectangle(new Vector2(4096, 4096), new Color(30, 30, 30));
            bigRays.RectangleMesh.Shader = ShaderManager.Shaders["BGRays"];
            bigRays.Motion.Translation = new Vector3(raysCenter, 0);
            Add(bigRays);

            Rectangle bg = new Rectangle(Camera2D.PseudoBackBufferSize, Color.Black);
            bg.RectangleMesh.Shader = ShaderManager.Shaders["BGRectangle"];
            Add(bg);
        }

        public override void Update()
        {
            // The roll swings between −0.025 and +0.025 radians.
            leftAvatarRectangleItem.Motion.Rotation =
                Quaternion.CreateFromYawPitchRoll(0, 0, 0.025f * (float)Math.Sin(Timer.DefaultTimer.TotalTimeSeconds * 4.25f));
            // Only the positive half of the sine adds scale, so the left avatar rests at 0.8 and
            // pulses up to 0.83 at most.
            leftAvatarRectangleItem.Motion.Scale = new Vector3(0.8f + 0.03f * Math.Max(0, (float)Math.Sin(Timer.DefaultTimer.TotalTimeSeconds*2.5f)));

            // Integer division groups TotalTime into buckets of 175; one bucket in every 20 gets a
            // 10% scale bump. For example, TotalTime 3500 to 3674 gives bucket 20, and 20 % 20 ==
            // 0, so the scale becomes 0.88 to about 0.913 for that span.
            if (Timer.DefaultTimer.TotalTime / 175L % 20 == 0)
                leftAvatarRectangleItem.Motion.Scale *= 1.1f;

            rightAvatarRectangleItem.Motion.Rotation =
                Quaternion.CreateFromYawPitchRoll(0, 0, 0.025f * (float)Math.Sin(Timer.DefaultTimer.TotalTimeSeconds * 2.75f));
            // The right avatar uses a base scale of 1 rather than 0.8, with its own frequencies so
            // the two avatars move out of step.
            rightAvatarRectangleItem.Motion.Scale = new Vector3(1 + 0.03f * Math.Max(0, (float)Math.Sin(Timer.DefaultTimer.TotalTimeSeconds * 2.25f)));
            // Buckets of 166 with a period of 30 give the right avatar a periodic bump that falls
            // at different times from the left one's.
            if (Timer.DefaultTimer.TotalTime / 166L % 30 == 0)
                rightAvatarRectangleItem.Motion.Scale *= 1.1f;

            base.Update();
        }
    }
}

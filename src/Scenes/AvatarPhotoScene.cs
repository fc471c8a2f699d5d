/*
 * A single shared 2D scene, built on the first Instance read, that shows a full back-buffer
 * background of Color(255, 0, 255) under a square drawn with the BGAvatar shader. The square's
 * side is PseudoBackBufferHeight and it is shifted left by a fifth of PseudoBackBufferWidth.
 * PlayerTexture only sets the texture on the square's material and has no getter.
 */
using Barrage.Scenes;
using Barrage.Items._2D;
using Barrage.Shaders;
using Barrage.Items;
using Barrage;
using Barrage.FarseerPhysics.Collisions;
using Barrage.Global;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Barrage.Elements;
using Barrage.Elements.Cameras;

namespace AvatarBump.Scenes {
	class AvatarPhotoScene : Scene2D {
		private static AvatarPhotoScene instance;

		public static AvatarPhotoScene Instance {
			get {
				if (instance == null) instance = new AvatarPhotoScene();
				return instance;
			}
		}
		public Texture2D PlayerTexture { 
			set {
				avatarRectangle.Mesh.FirstMaterial.Texture = value;
			}
		}

		Barrage.Items._2D.Rectangle avatarRectangle;
		protected AvatarPhotoScene() {
			Barrage.Items._2D.Rectangle bg = new Barrage.Items._2D.Rectangle(Engine.BackBufferSize, new Color(255, 0, 255));
			Add(bg);

			// Starts with no texture; PlayerTexture supplies one later.
			avatarRectangle = new Barrage.Items._2D.Rectangle(
				null,
				new Vector2(Camera2D.PseudoBackBufferHeight)
			);
			avatarRectangle.RectangleMesh.Shader = ShaderManager.Shaders["BGAvatar"];
			avatarRectangle.Motion.Translation = new Vector3(
				-Camera2D.PseudoBackBufferWidth * 0.2f,
				0,
				0
			);
			Add(avatarRectangle);
		}
	}
}

/*
 * A 2D render pass that draws a texture through the ANFinal shader in a postprocess scene, with
 * two float shader parameters starting at zero. It clears neither color nor depth and has
 * z-culling off, so it draws over what is already in the target. Setting Color changes the
 * shader's diffuse tint.
 */
using Barrage.Scenes;
using Barrage.Render;
using Barrage.Shaders;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace AvatarBump.Scenes {
	class ANFinalPass : RenderPass2D {
		private PostprocessScene ppScene;
		private Logic.Stage stage;

		public Color Color {
			set {
				ppScene.PostProcess.Diffuse = value;
			}
		}

		public ANFinalPass(Texture2D texture) : this(texture, null) {
		}

		public ANFinalPass(Texture2D texture, Logic.Stage stage) : base(false) {
			this.stage = stage;
			ppScene = new PostprocessScene(texture, ShaderManager.Shaders["ANFinal"]);
			ppScene.PostProcess.Material.FloatParameters.Add(0f);
			ppScene.PostProcess.Material.FloatParameters.Add(0f);
			addSource(ppScene);
			MustClearColor = false;
			MustClearDepth = false;
			ZCull = false;
		}

		public override void Render() {
			base.Render();
		}
	}
}

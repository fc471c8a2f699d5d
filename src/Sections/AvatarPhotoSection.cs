/*
 * Builds the section for the avatar photo screen. The background avatar scene is rendered into the
 * shared AvatarBGPass render target. That target's texture then goes to AvatarPhotoScene as its
 * player texture, and AvatarPhotoScene is drawn in the final pass. initRenderProcesses uses both
 * scenes, so it relies on initScenes having set them first.
 */
using Barrage;
using Barrage.Render;
using AvatarBump.Scenes;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace AvatarBump.Sections
{
    class AvatarPhotoSection : GameSection
    {
        private AvatarPhotoScene bgScene;
        private BGAvatarPhotoScene bgAvatarScene;

        public override int Id
        {
            get
            {
                // A fixed Id of -1 for this section.
                return -1;
            }
        }

        public AvatarPhotoSection()
        {
        }

        protected override void initScenes()
        {
            bgAvatarScene = BGAvatarPhotoScene.Instance;
            // The viewpoint is changed on the shared camera each time this section starts.
            bgAvatarScene.AvatarCamera.ChangeViewpoint();
            AddScene(bgAvatarScene);

            bgScene = AvatarPhotoScene.Instance;
            AddScene(bgScene);
        }

        protected override void initRenderProcesses()
        {
            RenderPass2D avatarPass = AvatarBumpGame.AvatarBGPass;
            // The pass is shared through AvatarBumpGame, so it is reset and reconfigured here.
            avatarPass.Clear();
            // The avatar is drawn on a solid magenta background, with colour and depth cleared
            // first.
            avatarPass.BackgroundColor = new Color(255, 0, 255);
            avatarPass.MustClearColor = true;
            avatarPass.MustClearDepth = true;
            avatarPass.addSource(bgAvatarScene);

            // Hands the render target's texture to the photo scene so it can draw the rendered
            // avatar.
            bgScene.PlayerTexture = avatarPass.RenderTarget.GetTexture();

            RenderProcess process = new RenderProcess();
            process.FinalRenderPass.MustClearColor = false;
            process.FinalRenderPass.MustClearDepth = false;
            // The avatar pass is added as an intermediate pass of this process, and its output
            // feeds the photo scene.
            process.addIntermediatePass(avatarPass);
            process.addSource(bgScene);
            renderProcesses.Add(process);
        }

        public override void MainLoop()
        {
        }
    }
}

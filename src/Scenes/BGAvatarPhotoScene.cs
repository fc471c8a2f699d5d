/*
 * Builds a lone background scene for taking avatar photos: an avatar standing on a random pot, a
 * camera that follows it, and one warm light. It is a lazily created singleton, so every caller
 * shares the same avatar, pot and camera. During Update, the Y button gives the avatar a random
 * look and the X button swaps in a new random pot. The avatar is updated directly before the
 * scene's own update.
 */
using Barrage;
using Barrage.GameUtils.Meshes.Avatar;
using Barrage.ContentPipeline;
using Barrage.Global;
using Barrage.GameUtils.Meshes;
using Barrage.Input;
using AvatarBump.Items.Menu;
using Barrage.Elements;
using Barrage.Elements.Cameras;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Barrage.Meshes;
using Barrage.GameUtils.Sections;
using AvatarBump.Logic;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework;

namespace AvatarBump.Scenes
{
    class BGAvatarPhotoScene : Scene
    {
        private static BGAvatarPhotoScene instance;

        private Avatar avatar;

        private Item potItem;

        private AvatarCamera avatarCamera;
        public AvatarCamera AvatarCamera
        {
            get 
            {
                return avatarCamera;
            }
        }

        /// <summary>
        /// The instance is created on first access and then reused for the rest of the run.
        /// </summary>
        public static BGAvatarPhotoScene Instance
        {
            get 
            {
                if (instance == null)
                    instance = new BGAvatarPhotoScene();

                return instance;
            }
        }

        protected BGAvatarPhotoScene()
        {
            avatar = new Avatar(
                            AvatarDescriptionManager.FetchDescription());
                            
            AvatarExpression expression = new AvatarExpression();
            // Neutral eyebrows with happy eyes and a happy mouth give the avatar a fixed, smiling
            // expression.
            expression.LeftEyebrow = expression.RightEyebrow = AvatarEyebrow.Neutral;
            expression.LeftEye = expression.RightEye = AvatarEye.Happy;
            expression.Mouth = AvatarMouth.Happy;

            avatar.Expression = expression;
            avatar.StartAnimation(Engine.ContentManager.Load<AvatarColladaAnimation>("Animations/TeapotStand"), true);

            // The texture index is chosen for the chosen model, so the model must be picked first.
            int model = PotManager.RandomPotModelIndex;
            Mesh potMesh = PotManager.CreateMesh(model, PotManager.RandomPotTextureIndex(model));

            potItem = new Item(potMesh);
            
            Add(potItem);

            Item avatarItem = new Item(avatar);
            // The avatar is raised slightly so that it stands on top of the pot.
            avatarItem.Motion.Translation = new Vector3(0f, 0.05f, 0f);
            Add(avatarItem);

            // The camera follows the avatar item's motion, aimed 0.25 units above it.
            avatarCamera = new AvatarCamera(avatarItem.Motion);
            avatarCamera.Offset = new Vector3(0, 0.25f, 0f);
            avatarCamera.SetViewportSize(1f);
            
            Camera = avatarCamera;
            Add(avatarCamera);

            Color c = new Color(0.982f, 0.849f, 0.715f);
            Light light = new Light(c);
            light.Ambient = new Color(c.ToVector3() * 0.4f);
            light.Specular = c;
            // The light is placed very far away, so its direction matters more than its position.
            light.Motion.Translation = new Vector3(-75e3f, 75e3f, -150e3f);
            // A world matrix with forward pointing from the origin towards the light's position
            // sets the light's rotation along that direction.
            light.Motion.Rotation = Quaternion.CreateFromRotationMatrix(Matrix.CreateWorld(Vector3.Zero, light.Motion.Translation, Vector3.Up));

            Add(light);
            // The light is both added as an element and registered as a light.
            addLight(light);
        }

        public override void Update()
        {
            if (Gamepad.AnyButtonPressed(Buttons.Y))
            {
                avatar.SetRandomDescription();
            }

            if (Gamepad.AnyButtonPressed(Buttons.X))
            {
                // The old pot meshes are cleared before the new random pot is added, so only one
                // pot is shown.
                potItem.Meshes.Clear();

                int model = PotManager.RandomPotModelIndex;
                Mesh potMesh = PotManager.CreateMesh(model, PotManager.RandomPotTextureIndex(model));

                potItem.addMesh(potMesh);
            }

            avatar.Update();

            base.Update();
        }
    }
}

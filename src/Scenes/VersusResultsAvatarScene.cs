/*
 * Stages one player's versus-results display: their avatar sits with their chosen pot on a seat,
 * and the pair slowly turns in front of a fixed camera under a single warm light. The constructor
 * builds everything once. It picks the animation from the finishing place, groups the avatar and
 * pot under one node, and sets up the camera and light. Update then moves the avatar's animation
 * forward and turns the node from total elapsed time.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Barrage;
using Barrage.ContentPipeline;
using Barrage.Elements;
using Barrage.Elements.Cameras;
using Barrage.Global;
using Barrage.GameUtils.Actions;
using Barrage.GameUtils.Meshes;
using Barrage.GameUtils.Meshes.Avatar;
using Barrage.GameUtils.Motions;

using AvatarBump.Template.Controls;
using AvatarBump.Logic;

namespace AvatarBump.Scenes
{
    class VersusResultsAvatarScene : Scene
    {
        private Avatar avatar;
        private Mesh potMesh;
        private LookAtCamera avatarCamera;

        private Item avatarItem;
        private Node potNode;
        private Item potItem;

        public LookAtCamera AvatarCamera
        {
            get { return avatarCamera; }
        }

        public VersusResultsAvatarScene(ABVersusResults.PlayerResults results, int place)
        {
            // setup avatar
            avatar = new Avatar(results.potSelection.Avatar);
            // Place 0 gets the stand animation; every other place gets the lose animation. Both
            // calls pass a fresh random value from GameMath.Random.
            if (place == 0)
                avatar.StartAnimation(Engine.ContentManager.Load<AvatarColladaAnimation>("Animations/TeapotStand"), true, GameMath.Random.NextFloat(1.0f), true);
            else
                avatar.StartAnimation(Engine.ContentManager.Load<AvatarColladaAnimation>("Animations/TeapotLose"), true, GameMath.Random.NextFloat(1.0f), true);
            potMesh = PotManager.CreateMesh(results.potSelection.PotModelIndex, results.potSelection.PotTextureIndex);
            avatarItem = new Item(avatar);
            // Lifts the avatar 0.05 units above the shared node's origin.
            avatarItem.Motion.Translation = new Vector3(0.0f, 0.05f, 0.0f);

            // setup pot
            potItem = new Item(Barrage.Meshes.MeshManager.Meshes["Seat"]);
            potItem.addMesh(potMesh);

            // The avatar and the seat-plus-pot item share one node, so the rotation applied in
            // Update turns them as one piece.
            potNode = new Node();
            potNode.addElement(avatarItem);
            potNode.addElement(potItem);
            Add(potNode);

            // The eye and target share a height of 0.7, so the camera looks level at the avatar
            // from 2.5 units in front.
            avatarCamera = new LookAtCamera(new Vector3(0.0f, 0.7f, 2.5f),
                                            new Vector3(0.0f, 0.7f, 0.0f));
            avatarCamera.SetViewportSize(0.8f);
            Camera = avatarCamera;
            Add(avatarCamera);

            // setup color
            Color baseColor = new Color(0.982f, 0.849f, 0.715f);
            Light light = new Light(baseColor);
            // The ambient is 40% of the base color; for example, red 0.982 becomes about 0.393.
            light.Ambient = new Color(baseColor.ToVector3() * 0.4f);
            light.Specular = baseColor;
            light.Motion.Translation = new Vector3(-75000.0f, 150000.0f, 150000.0f);
            // The rotation comes from a world matrix whose forward axis is the light's translation
            // vector, so its orientation follows its placement.
            light.Motion.Rotation = Quaternion.CreateFromRotationMatrix(Matrix.CreateWorld(Vector3.Zero, light.Motion.Translation, Vector3.UnitY));            
            Add(light);
            addLight(light);
        }

        public override void Update()
        {
            avatar.Update();
            // The angle is total seconds times 0.25 radians, recomputed from absolute time rather
            // than accumulated. One full turn takes 2π/0.25, about 25 seconds.
            potNode.Motion.Rotation = Quaternion.CreateFromAxisAngle(Vector3.Up, Timer.DefaultTimer.TotalTimeSeconds * 0.25f);
            base.Update();
        }
    }
}

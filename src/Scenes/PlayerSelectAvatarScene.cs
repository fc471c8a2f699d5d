/*
 * Shows one player's avatar on a seat with a pot during player selection, slowly spinning. The
 * scene watches whether its controller index is signed in. Whenever that changes, it reloads the
 * avatar description for that player. Avatar and seat sit under one node, so they rotate together.
 * The PotSelection setter swaps only the pot mesh and keeps the seat.
 */
using System;
using Barrage;
using Barrage.Global;
using Barrage.Elements;
using Barrage.Elements.Cameras;
using Barrage.GameUtils.Meshes.Avatar;
using Barrage.ContentPipeline;
using AvatarBump.Items;
using Barrage.GameUtils.Player;
using Barrage.Meshes;
using AvatarBump.Logic;
using Barrage.Meshes.Text;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace AvatarBump.Scenes
{
    class PlayerSelectAvatarScene : Scene
    {
        private Barrage.GameUtils.Meshes.Avatar.Avatar avatar;
        private Mesh potMesh;
        
        private LookAtCamera avatarCamera;
        public LookAtCamera AvatarCamera
        {
            get
            {
                return avatarCamera;
            }
        }

        private PlayerIndex owner;
        /// <summary>
        /// Sign-in state seen at the last check; UpdateAvatarOwner compares against it to detect
        /// changes.
        /// </summary>
        private bool hasOwner;

        private Item avatarItem;

        private Node potNode;
        private Item potItem;
        
        public PlayerSelectAvatarScene(PlayerIndex owner)
        {
            this.owner = owner;

            // Primes hasOwner with the current sign-in state. The result is ignored because the
            // avatar below is built from the current description anyway.
            UpdateAvatarOwner();
            
            avatar = new Avatar(
                            Player.GetAvatarDescription(owner));
            avatar.FirstMaterial.Ambient = Color.White;
            // The random value passed here means that several selection scenes need not show the
            // same animation frame at the same time.
            avatar.StartAnimation(Engine.ContentManager.Load<AvatarColladaAnimation>("Animations/TeapotStand"), true, GameMath.Random.NextFloat(1f), true);

            int model = PotManager.RandomPotModelIndex;
            potMesh = PotManager.CreateMesh(model, PotManager.RandomPotTextureIndex(model));

            avatarItem = new Item(avatar);
            avatarItem.Motion.Translation = new Vector3(0f, 0.05f, 0f);

            // A single item carries both the seat mesh and the pot mesh, so replacing the pot
            // means removing only potMesh.
            potItem = new Item(MeshManager.Meshes["Seat"]);
            potItem.addMesh(potMesh);
            
            // Avatar and pot share this node so that rotating the node turns both as one.
            potNode = new Node();
            potNode.addElement(avatarItem);
            potNode.addElement(potItem);

            Add(potNode);

            // A fixed camera 2.5 units in front, looking level at a height of 0.7.
            avatarCamera = new LookAtCamera(new Vector3(0f, 0.7f, 2.5f), new Vector3(0f, 0.7f, 0f));
            avatarCamera.SetViewportSize(0.5f);
            Camera = avatarCamera;
            Add(avatarCamera);

            Color c = new Color(0.982f, 0.849f, 0.715f);
            Light light = new Light(c);
            light.Ambient = new Color(c.ToVector3() * 0.3f);
            light.Specular = c;
            light.Motion.Translation = new Vector3(-95e3f, 120e3f, 150e3f);
            light.Motion.Rotation = Quaternion.CreateFromRotationMatrix(Matrix.CreateWorld(Vector3.Zero, light.Motion.Translation, Vector3.Up));

            Add(light);
            addLight(light);
        }

        public PotSelection PotSelection
        {
            set
            {
                // Removes the current pot mesh before creating the selected one, so the item never
                // holds two pots.
                potItem.removeMesh(potMesh);
                potMesh = PotManager.CreateMesh(value.PotModelIndex, value.PotTextureIndex);
                potItem.addMesh(potMesh);
            }
        }

        /// <summary>
        /// Returns true only when the sign-in state of the owner has flipped since the last call,
        /// in either direction, and records the new state. It returns false when nothing changed.
        /// </summary>
        private bool UpdateAvatarOwner()
        {
            if (hasOwner)
            {
                if (!Barrage.GameUtils.Player.Player.IsSignedIn(owner))
                {
                    hasOwner = false;
                    return true;
                }
            }
            else
            {
                if (Barrage.GameUtils.Player.Player.IsSignedIn(owner))
                {
                    hasOwner = true;
                    return true;
                }
            }

            return false;
        }

        public override void Update()
        {
            if (UpdateAvatarOwner())
            {
                // Runs on sign-in and on sign-out, so the avatar follows whatever description
                // Player reports for this index.
                avatar.ChangeDescription(Player.GetAvatarDescription(owner));
            }

            avatar.Update();
            // The node turns at a quarter radian per elapsed second.
            potNode.Motion.Rotation = Quaternion.CreateFromAxisAngle(Vector3.Up, Timer.DefaultTimer.TotalTimeSeconds * 0.25f);

            base.Update();
        }
    }
}

// Stand-in for the engine's Barrage.GameUtils.Meshes.Avatar.Avatar: the avatar mesh. It stores its
// description, expression and current animation; it animates and draws nothing.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace Barrage.GameUtils.Meshes.Avatar
{
    public class Avatar : Mesh
    {
        public AvatarDescription Description { get; private set; }
        public AvatarExpression Expression { get; set; }
        public Color DebugColor { get; set; }
        public AvatarColladaAnimation CurrentColladaAnimation { get; private set; }
        public bool Looping { get; private set; }

        public Avatar(AvatarDescription description)
        {
            Description = description;
        }

        public void ChangeDescription(AvatarDescription description)
        {
            Description = description;
        }

        public void SetRandomDescription()
        {
            Description = AvatarDescriptionManager.FetchDescription();
        }

        public void StartAnimation(AvatarColladaAnimation animation, bool loop)
        {
            CurrentColladaAnimation = animation;
            Looping = loop;
        }

        public void StartAnimation(AvatarColladaAnimation animation, bool loop, float startTime, bool blink)
        {
            StartAnimation(animation, loop);
        }

        public void Update()
        {
        }
    }
}

// Stand-in for the engine's Barrage.GameUtils.Meshes.Avatar.Avatar: the avatar mesh. It stores its
// expression, colour and current animation; it animates and draws nothing.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace Barrage.GameUtils.Meshes.Avatar
{
    public class Avatar : Mesh
    {
        public AvatarExpression Expression { get; set; }
        public Color DebugColor { get; set; }
        public AvatarColladaAnimation CurrentColladaAnimation { get; private set; }

        public Avatar(AvatarDescription description)
        {
        }

        public void ChangeDescription(AvatarDescription description)
        {
        }

        public void SetRandomDescription()
        {
        }

        public void StartAnimation(AvatarColladaAnimation animation, bool loop)
        {
            CurrentColladaAnimation = animation;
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

// Stand-in for the engine's Barrage.GameUtils.Meshes.Avatar.AvatarColladaAnimation: an avatar
// animation placeholder (no keyframes).
namespace Barrage.GameUtils.Meshes.Avatar
{
    public class AvatarColladaAnimation
    {
        public AvatarColladaAnimation()
        {
        }

        public AvatarColladaAnimation(AvatarColladaAnimation source)
        {
        }
    }
}

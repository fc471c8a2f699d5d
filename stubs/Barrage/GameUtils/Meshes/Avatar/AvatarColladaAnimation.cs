// Stand-in for the engine's Barrage.GameUtils.Meshes.Avatar.AvatarColladaAnimation: an avatar
// animation placeholder (no keyframes); a copy remembers what it was copied from.
namespace Barrage.GameUtils.Meshes.Avatar
{
    public class AvatarColladaAnimation
    {
        public AvatarColladaAnimation Source { get; private set; }

        public AvatarColladaAnimation()
        {
        }

        public AvatarColladaAnimation(AvatarColladaAnimation source)
        {
            Source = source;
        }
    }
}

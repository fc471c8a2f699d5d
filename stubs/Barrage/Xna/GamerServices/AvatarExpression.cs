// Stand-in for XNA 3.1's Microsoft.Xna.Framework.GamerServices.AvatarExpression and its parts, which
// MonoGame lacks: a face the avatar shows, stored as set.
namespace Microsoft.Xna.Framework.GamerServices
{
    public enum AvatarEyebrow
    {
        Neutral,
        Angry
    }

    public enum AvatarEye
    {
        Neutral,
        Angry,
        Happy
    }

    public enum AvatarMouth
    {
        Neutral,
        Angry,
        Happy
    }

    public struct AvatarExpression
    {
        public AvatarEyebrow LeftEyebrow { get; set; }
        public AvatarEyebrow RightEyebrow { get; set; }
        public AvatarEye LeftEye { get; set; }
        public AvatarEye RightEye { get; set; }
        public AvatarMouth Mouth { get; set; }
    }
}

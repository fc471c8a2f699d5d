// Stand-in for the engine's Barrage.Motion: translation, rotation and scale of an element, and the
// matrix made of them.
using Microsoft.Xna.Framework;

namespace Barrage
{
    public class Motion
    {
        public Vector3 Translation { get; set; } = Vector3.Zero;
        public Quaternion Rotation { get; set; } = Quaternion.Identity;
        public Vector3 Scale { get; set; } = Vector3.One;
        public Motion Parent { get; set; }

        public Matrix Matrix
        {
            get { return Matrix.CreateScale(Scale) * Matrix.CreateFromQuaternion(Rotation) * Matrix.CreateTranslation(Translation); }
            set
            {
                Vector3 scale, translation;
                Quaternion rotation;
                value.Decompose(out scale, out rotation, out translation);
                Scale = scale;
                Rotation = rotation;
                Translation = translation;
            }
        }

        public void Update()
        {
        }

        public static implicit operator Matrix(Motion motion)
        {
            return motion.Matrix;
        }
    }
}

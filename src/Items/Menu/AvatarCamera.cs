/*
 * Camera that orbits a target Motion from one of several numbered viewpoints. The orbit state is
 * held in static fields, so a new AvatarCamera picks up where the previous one left off, and only
 * the first instance draws a random starting viewpoint. Each update damps the radius and
 * yaw/pitch/roll toward the current viewpoint's data, composes that rotation with the target's,
 * and builds the view matrix from it.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Barrage;
using Barrage.Global;
using Barrage.Elements;
using Barrage.Effect;

namespace AvatarBump.Items.Menu
{
    class AvatarCamera : Camera
    {
        private const int POS_COUNT = 40;
        // PERSIST CAMERA POSITIONS AMONG STATES
        private static int currentPos = -1;
        private static Vector3 yawPitchRoll;
        private static Vector3 userYPR = new Vector3(0, 0.5f, 0);
        private static float radius;
        private static Vector3 position;
        public static bool Auto = true;
        
        private Motion target;
        private Vector3 offset = Vector3.Zero;

        private float speed = 2.0f;

        public Vector3 Offset
        {
            get { return offset; }
            set { offset = value; }
        }

        private void GetData(int state, out Vector3 yawPitchRoll, out float radius)
        {
            yawPitchRoll = new Vector3(-0.25f, -0.1f, 0.13f);
            radius = 1.2f;
        }

        public override Vector3 Position
        {
            get
            {
                return position;
            }
        }

        public void SetViewportSize(float aspectRatio)
        {
            // Uses a 90-degree vertical field of view with near and far planes at 0.1 and 100000.
            projection = Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver2, aspectRatio, 0.1f, 100000);
        }

        public AvatarCamera(Motion target)
        {
            this.target = target;

            SetViewportSize(Barrage.Global.Engine.AspectRatio);

            if (AvatarCamera.currentPos == -1)
            {
                AvatarCamera.currentPos = GameMath.Random.Next(POS_COUNT-1);
                GetData(currentPos, out yawPitchRoll, out radius);
            }
        }

        public void ChangeViewpoint()
        {
            // Draws from 0..37 and moves draws at or above the current index up by one, so the
            // result is never the current viewpoint: with currentPos 5, a draw of 5 becomes 6 and
            // a draw of 4 stays 4.
            int newPos = GameMath.Random.Next(POS_COUNT - 2);
            if (newPos >= AvatarCamera.currentPos)
            {
                newPos++;
            }

            AvatarCamera.currentPos = newPos;
        }

        protected override void DoUpdate()
        {
            // XNA TEST CAMERA ---------------------------------------

            Vector3 angle;
            float rad;

            this.GetData(AvatarCamera.currentPos, out angle, out rad);

            radius = GameMath.Damping(radius, rad, 0.7f, Timer.DefaultTimer.LastIntervalSeconds);

            Vector3 ad = GameMath.AngleDifferenceRadians(angle, yawPitchRoll);

            // The angles damp toward the current angles plus the difference from
            // AngleDifferenceRadians, and speed doubles their time step, so they settle faster
            // than the radius.
            yawPitchRoll = Barrage.Global.GameMath.Damping(yawPitchRoll, yawPitchRoll + ad, 0.7f, speed * Timer.DefaultTimer.LastIntervalSeconds);
            
            Quaternion q = Quaternion.CreateFromYawPitchRoll(yawPitchRoll.X, yawPitchRoll.Y, yawPitchRoll.Z);
            q.Normalize();

            // The order here is of ultimate importance.

            Matrix rotation = Matrix.CreateFromQuaternion(Quaternion.Concatenate(q, this.target.Rotation));

            // Row 2 of the rotation matrix is its Up axis and row 3 its Backward axis; the orbit
            // quaternion is applied before the target's rotation, so the viewpoint turns with the
            // target.
            Vector3 up = Vector3.Normalize(new Vector3(rotation.M21, rotation.M22, rotation.M23));
            Vector3 normal = Vector3.Normalize(new Vector3(rotation.M31, rotation.M32, rotation.M33));
            Vector3 right = Vector3.Normalize(new Vector3(rotation.M11, rotation.M12, rotation.M13));

            // Subtracting Backward places the camera radius units along the target's rotated
            // forward side, lifted by 0.35, looking along Backward toward the target.
            position = this.target.Translation - normal * radius + new Vector3(0, 0.35f, 0);

            motion.Matrix = Matrix.CreateLookAt(position, position + normal, up);

            motion.Translation -= offset;
            // After the offset shifts the view, inverting it recovers the camera's real world
            // position, which the Position property returns.
            position = Matrix.Invert(motion).Translation;

            base.DoUpdate();
        }
    }
}

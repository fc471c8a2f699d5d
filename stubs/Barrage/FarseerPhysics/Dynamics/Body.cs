// Stand-in for Farseer's Body: a point mass with velocity, force, impulse and linear drag.
using Microsoft.Xna.Framework;

namespace Barrage.FarseerPhysics.Dynamics
{
    public class Body
    {
        private Vector2 force;

        public Vector2 Position { get; set; }
        public Vector2 LinearVelocity { get; set; }
        public float Mass { get; set; } = 1;
        public float LinearDragCoefficient { get; set; }
        public bool IsStatic { get; set; }
        /// <summary>
        /// Stored but never read here, whereas in Farseer an auto-idle body stops being simulated
        /// once it slows down.
        /// </summary>
        public bool IsAutoIdle { get; set; }
        public bool Enabled { get; set; } = true;

        internal float InverseMass { get { return IsStatic || Mass <= 0 ? 0 : 1 / Mass; } }

        public void ApplyForce(Vector2 amount)
        {
            force += amount;
        }

        public void ApplyImpulse(Vector2 impulse)
        {
            LinearVelocity += impulse * InverseMass;
        }

        internal void Integrate(Vector2 gravity, float dt)
        {
            if (!Enabled || IsStatic)
            {
                force = Vector2.Zero;
                return;
            }
            Vector2 total = force - LinearVelocity * LinearDragCoefficient + gravity * Mass;
            LinearVelocity += total * (InverseMass * dt);
            Position += LinearVelocity * dt;
            force = Vector2.Zero;
        }
    }
}

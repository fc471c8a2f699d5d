/*
 * Gives each object one physics body and one circle geometry of the given radius and mass, both
 * created in the constructor through the overridable InitPhysics, plus a facing vector, a stage
 * reference and an enabled flag. Position and Speed are read live from the body. WorldPosition
 * lifts the 2D point onto the ground plane as (x, 0, -y), so (3, 4) becomes (3, 0, -4). SetStage
 * and SetEnabled are virtual so subclasses can extend them.
 */
using System;
using Barrage.FarseerPhysics;
using Barrage.FarseerPhysics.Collisions;
using Barrage.FarseerPhysics.Dynamics;
using Barrage.FarseerPhysics.Factories;
using Microsoft.Xna.Framework;

namespace AvatarBump.Logic
{
    /// <summary>
    /// Base of everything that lives on a stage with a circle body: pots, dummies and power-ups.
    /// The geometry's Tag is the entity itself, so collision handlers can tell what they touched.
    /// </summary>
    abstract class Entity : IDisposable
    {
        protected Body entityBody;
        protected Geom entityGeom;
        /// <summary>
        /// Starts facing +Y; SetOrientation stores whatever vector it is given without normalising
        /// it.
        /// </summary>
        protected Vector2 orientation = Vector2.UnitY;
        private Stage stage;
        private bool enabled = true;

        public Body Body { get { return entityBody; } }
        public Geom Geom { get { return entityGeom; } }
        public Stage Stage { get { return stage; } }

        public Vector2 Position { get { return entityBody.Position; } }
        public Vector2 Orientation { get { return orientation; } }
        public Vector2 Speed { get { return entityBody.LinearVelocity; } }
        public Vector3 WorldPosition { get { return new Vector3(Position.X, 0, -Position.Y); } }

        public bool Enabled
        {
            get { return enabled; }
            set { SetEnabled(value); }
        }

        public Entity(float radius, float mass)
        {
            // An override of InitPhysics runs here, before the subclass's constructor body, so it
            // cannot rely on anything that body sets.
            InitPhysics(radius, mass);
        }

        protected virtual void InitPhysics(float radius, float mass)
        {
            entityBody = BodyFactory.Instance.CreateCircleBody(radius, mass);
            entityGeom = GeomFactory.Instance.CreateCircleGeom(entityBody, radius, 12);
            entityGeom.Tag = this;
        }

        public virtual void SetStage(Stage stage)
        {
            this.stage = stage;
        }

        public void SetPosition(Vector2 position)
        {
            entityBody.Position = position;
        }

        public void SetOrientation(Vector2 orientation)
        {
            this.orientation = orientation;
        }

        protected virtual void SetEnabled(bool value)
        {
            enabled = value;
            // Keeps the body's flag in step with the entity's, so the simulator stops moving and
            // colliding a disabled entity.
            entityBody.Enabled = value;
        }

        public virtual void Dispose()
        {
            stage = null;
        }
    }
}

/*
 * Base for entities that Init attaches to a stage and the physics engine and Release detaches, so
 * one instance can be reused. A null Stage marks the instance as released.
 */
using System.Collections.Generic;
using Barrage.FarseerPhysics;
using Barrage.Meshes;
using Barrage.Physics;
using Barrage;
using Barrage.Global;
using Microsoft.Xna.Framework;

namespace AvatarBump.Logic
{
    abstract class ReusableEntity : Entity
    {
        public bool Released { get { return Stage == null; } }

        public ReusableEntity(float radius, float mass) : base(radius, mass) { }

        protected void Init(Stage stage, Vector2 position)
        {
            SetStage(stage);
            SetPosition(position);
            Engine.Physics.Add(Body);
            Engine.Physics.Add(Geom);
        }

        public virtual void Release()
        {
            // The geometry is removed before the body, the reverse of the order they were added in
            // Init.
            SetStage(null);
            Engine.Physics.Remove(Geom);
            Engine.Physics.Remove(Body);
        }


        public override void Dispose()
        {
            // Disposing an entity that is still in play releases it first, so its body and
            // geometry leave the physics engine.
            if (!Released)
                Release();
            base.Dispose();
        }
    }
}

/*
 * Defines a static, reusable physics entity that registers contact without pushing anything. It
 * sits in collision category 3, checks only against category 1, and has collision response turned
 * off.
 */
using Barrage.FarseerPhysics;
using Barrage.Meshes;
using Barrage.Physics;
using Barrage;
using Microsoft.Xna.Framework;
using AvatarBump.Config;

namespace AvatarBump.Logic
{
    class DummyItem : ReusableEntity
    {
        public DummyItem() : base(GameGlobals.DummyRadius, GameGlobals.DummyMass) { }

        /// <summary>
        /// Makes the protected base Init callable from outside. It always returns true.
        /// </summary>
        public new bool Init(Stage stage, Vector2 position)
        {
            base.Init(stage, position);
            return true;
        }

        protected override void InitPhysics(float radius, float mass)
        {
            base.InitPhysics(radius, mass);

            entityBody.IsStatic= true;
            entityGeom.CollisionResponseEnabled = false;
            entityGeom.CollisionCategories = CollisionCategory.Cat3;
            entityGeom.CollidesWith = CollisionCategory.Cat1;

        }
    }
}

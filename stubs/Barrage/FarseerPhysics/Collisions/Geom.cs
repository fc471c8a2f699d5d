// Stand-in for Farseer's Geom: a circle fixed to a body, with collision filters and a callback.
using Barrage.FarseerPhysics.Dynamics;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Barrage.FarseerPhysics.Collisions
{
    public delegate bool CollisionEventHandler(Geom geometry1, Geom geometry2, ContactList contactList);

    public class Geom
    {
        public Geom(Body body, float radius)
        {
            Body = body;
            Radius = radius;
        }

        public Body Body { get; private set; }
        public float Radius { get; private set; }
        public object Tag { get; set; }
        public bool CollisionResponseEnabled { get; set; } = true;
        public float RestitutionCoefficient { get; set; }
        public float FrictionCoefficient { get; set; }
        public CollisionCategory CollisionCategories { get; set; } = CollisionCategory.Cat1;
        public CollisionCategory CollidesWith { get; set; } = CollisionCategory.All;
        public CollisionEventHandler OnCollision;

        /// <summary>
        /// True when the two circles overlap.
        /// </summary>
        public bool Collide(Geom geometry)
        {
            // Only compares centre distance against the summed radii, whereas Farseer's Geom tests
            // the polygon shapes themselves.
            float reach = Radius + geometry.Radius;
            return Vector2.DistanceSquared(Body.Position, geometry.Body.Position) < reach * reach;
        }
    }

    public struct Contact
    {
        public Contact(Vector2 position, Vector2 normal, float separation)
        {
            Position = position;
            Normal = normal;
            Separation = separation;
        }

        public Vector2 Position;
        public Vector2 Normal;
        public float Separation;
    }

    public class ContactList : List<Contact>
    {
    }
}

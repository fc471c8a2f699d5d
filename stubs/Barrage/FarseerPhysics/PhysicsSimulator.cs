// Stand-in for the engine's Farseer physics simulator (Engine.Physics): a small working replacement
// that moves circle bodies under force, impulse and linear drag, and resolves circle-circle contacts
// with restitution, category filters and OnCollision callbacks.
using System.Collections.Generic;
using Barrage.FarseerPhysics.Collisions;
using Barrage.FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;

namespace Barrage.FarseerPhysics
{
    public class PhysicsSimulator
    {
        private readonly List<Body> bodies = new List<Body>();
        private readonly List<Geom> geoms = new List<Geom>();

        public Vector2 Gravity { get; set; }
        /// <summary>
        /// Stored but unused here: each pair is resolved once per Update, whereas Farseer runs this
        /// many solver iterations.
        /// </summary>
        public int Iterations { get; set; } = 5;
        public bool Enabled { get; set; } = true;

        public void Add(Body body)
        {
            if (!bodies.Contains(body)) bodies.Add(body);
        }

        public void Add(Geom geom)
        {
            if (!geoms.Contains(geom)) geoms.Add(geom);
        }

        public void Remove(Body body)
        {
            bodies.Remove(body);
        }

        public void Remove(Geom geom)
        {
            geoms.Remove(geom);
        }

        public void Clear()
        {
            bodies.Clear();
            geoms.Clear();
        }

        /// <summary>
        /// Advances the simulation by dt seconds.
        /// </summary>
        public void Update(float dt)
        {
            if (!Enabled || dt <= 0) return;

            foreach (Body b in bodies.ToArray())
                b.Integrate(Gravity, dt);

            Geom[] current = geoms.ToArray();
            for (int i = 0; i < current.Length; i++)
                for (int j = i + 1; j < current.Length; j++)
                    Resolve(current[i], current[j]);
        }

        private static bool Filtered(Geom a, Geom b)
        {
            return (a.CollisionCategories & b.CollidesWith) == CollisionCategory.None
                || (b.CollisionCategories & a.CollidesWith) == CollisionCategory.None;
        }

        private void Resolve(Geom a, Geom b)
        {
            Body ba = a.Body, bb = b.Body;
            if (ba == bb || !ba.Enabled || !bb.Enabled || (ba.IsStatic && bb.IsStatic)) return;
            if (Filtered(a, b) || !a.Collide(b)) return;

            Vector2 delta = bb.Position - ba.Position;
            float distance = delta.Length();
            Vector2 normal = distance > 0.0001f ? delta / distance : Vector2.UnitX;
            ContactList contacts = new ContactList();
            // Always a single contact on a's surface along the centre line, whereas Farseer builds
            // contacts from where the two shapes intersect.
            contacts.Add(new Contact(ba.Position + normal * a.Radius, normal, a.Radius + b.Radius - distance));

            // Each side's handler sees itself first; either one returning false cancels the response.
            bool respond = true;
            if (a.OnCollision != null && !a.OnCollision(a, b, contacts)) respond = false;
            if (b.OnCollision != null && !b.OnCollision(b, a, contacts)) respond = false;
            if (!respond || !a.CollisionResponseEnabled || !b.CollisionResponseEnabled) return;

            float invA = ba.InverseMass, invB = bb.InverseMass;
            float invSum = invA + invB;
            if (invSum <= 0) return;

            // Pushes the two apart, then exchanges momentum along the normal.
            Vector2 correction = normal * (contacts[0].Separation / invSum);
            ba.Position -= correction * invA;
            bb.Position += correction * invB;

            float approach = Vector2.Dot(bb.LinearVelocity - ba.LinearVelocity, normal);
            if (approach >= 0) return;
            float restitution = System.Math.Min(a.RestitutionCoefficient, b.RestitutionCoefficient);
            float j = -(1 + restitution) * approach / invSum;
            ba.LinearVelocity -= normal * (j * invA);
            bb.LinearVelocity += normal * (j * invB);
        }
    }
}

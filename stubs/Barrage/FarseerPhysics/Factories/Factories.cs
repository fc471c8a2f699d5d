// Stand-in for Farseer's body and geometry factories.
using Barrage.FarseerPhysics.Collisions;
using Barrage.FarseerPhysics.Dynamics;

namespace Barrage.FarseerPhysics.Factories
{
    public class BodyFactory
    {
        public static readonly BodyFactory Instance = new BodyFactory();

        public Body CreateCircleBody(float radius, float mass)
        {
            return new Body { Mass = mass };
        }
    }

    public class GeomFactory
    {
        public static readonly GeomFactory Instance = new GeomFactory();

        public Geom CreateCircleGeom(Body body, float radius, int numberOfEdges)
        {
            // numberOfEdges is ignored and a true circle results, whereas Farseer builds a polygon
            // with that many edges.
            return new Geom(body, radius);
        }
    }
}

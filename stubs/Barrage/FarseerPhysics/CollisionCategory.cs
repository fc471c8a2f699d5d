// Stand-in for Farseer's collision categories: bit flags matched against CollidesWith masks.
using System;

namespace Barrage.FarseerPhysics
{
    [Flags]
    public enum CollisionCategory
    {
        None = 0,
        Cat1 = 1,
        Cat2 = 2,
        Cat3 = 4,
        Cat4 = 8,
        All = int.MaxValue,
    }
}

// Stand-in for the engine's GameMath: the math, random and number-format helpers the game calls.
using System;
using System.Globalization;
using Microsoft.Xna.Framework;

namespace Barrage.Global
{
    public class RandomGenerator : Random
    {
        private readonly int seed;
        private Random inner;

        public RandomGenerator(int seed)
        {
            this.seed = seed;
            inner = new Random(seed);
        }

        // Starts the sequence again (the engine loop does at each run, so each run plays the same way).
        internal void Restart() { inner = new Random(seed); }

        public override int Next() { return inner.Next(); }
        public override int Next(int maxValue) { return inner.Next(maxValue); }
        public override int Next(int minValue, int maxValue) { return inner.Next(minValue, maxValue); }
        public override double NextDouble() { return inner.NextDouble(); }
        protected override double Sample() { return inner.NextDouble(); }

        public float NextFloat() { return (float)NextDouble(); }
        public float NextFloat(float max) { return NextFloat() * max; }
        public float NextFloat(float min, float max) { return min + NextFloat() * (max - min); }
    }

    public static class GameMath
    {
        /// <summary>
        /// Seeded, so a run fed the same commands plays the same way.
        /// </summary>
        public static readonly RandomGenerator Random = new RandomGenerator(1);

        public static float Interpolate(float from, float to, float amount) { return from + (to - from) * amount; }
        public static float Clamp(float min, float max, float value) { return Math.Min(max, Math.Max(min, value)); }

        /// <summary>
        /// Moves value towards target, closing the given fraction of the gap each 1/60 s.
        /// </summary>
        public static float Damping(float value, float target, float factor, double seconds)
        {
            return target + (value - target) * (float)Math.Pow(1 - factor, seconds * 60);
        }

        public static float Damping(float value, float target, float factor)
        {
            return Damping(value, target, factor, 1 / 60.0);
        }

        public static Vector3 Damping(Vector3 value, Vector3 target, float factor, double seconds)
        {
            return target + (value - target) * (float)Math.Pow(1 - factor, seconds * 60);
        }

        public static float AngleDamping(float angle, float target, float factor, double seconds)
        {
            float difference = MathHelper.WrapAngle(target - angle);
            return target - Damping(difference, 0, factor, (float)seconds);
        }

        public static Vector3 AngleDifferenceRadians(Vector3 from, Vector3 to)
        {
            return new Vector3(MathHelper.WrapAngle(to.X - from.X), MathHelper.WrapAngle(to.Y - from.Y), MathHelper.WrapAngle(to.Z - from.Z));
        }

        public static float RandomAngle() { return Random.NextFloat(MathHelper.TwoPi); }
        public static Vector2 RandomVector2() { return new Vector2(Random.NextFloat(), Random.NextFloat()); }
        public static Vector3 RandomVector3() { return new Vector3(Random.NextFloat(), Random.NextFloat(), Random.NextFloat()); }

        public static Vector2 VectorFromAngle(float angle, float length)
        {
            return new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle)) * length;
        }

        public static float VectorAngle(Vector2 vector) { return (float)Math.Atan2(vector.Y, vector.X); }

        public static Vector2 VectorSetLength(Vector2 vector, float length)
        {
            float current = vector.Length();
            return current > 0 ? vector * (length / current) : vector;
        }

        public static bool InsideBox(Vector2 center, Vector2 size, Vector2 point)
        {
            return Math.Abs(point.X - center.X) <= size.X / 2 && Math.Abs(point.Y - center.Y) <= size.Y / 2;
        }

        public static Color HSVtoRGB(Vector3 hsv)
        {
            float h = (hsv.X - (float)Math.Floor(hsv.X)) * 6, s = hsv.Y, v = hsv.Z;
            int sector = (int)h;
            float f = h - sector, p = v * (1 - s), q = v * (1 - s * f), t = v * (1 - s * (1 - f));
            switch (sector)
            {
                case 0: return new Color(v, t, p);
                case 1: return new Color(q, v, p);
                case 2: return new Color(p, v, t);
                case 3: return new Color(p, q, v);
                case 4: return new Color(t, p, v);
                default: return new Color(v, p, q);
            }
        }

        public static string IntToString(int value) { return value.ToString(CultureInfo.InvariantCulture); }
        public static string IntToString(int value, string format) { return value.ToString(format, CultureInfo.InvariantCulture); }
        public static string UIntToString(uint value) { return value.ToString(CultureInfo.InvariantCulture); }
        public static string UIntToString(uint value, string format) { return value.ToString(format, CultureInfo.InvariantCulture); }
        public static string LongToString(long value, string format) { return value.ToString(format, CultureInfo.InvariantCulture); }
        public static string FloatToString(float value, string format) { return value.ToString(format, CultureInfo.InvariantCulture); }

        public static string OrdinalFor(int value)
        {
            if (value % 100 >= 11 && value % 100 <= 13) return "th";
            switch (value % 10)
            {
                case 1: return "st";
                case 2: return "nd";
                case 3: return "rd";
                default: return "th";
            }
        }

        public static long ParseLong(string text)
        {
            long value;
            return long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        public static uint ParseUInt(string text)
        {
            uint value;
            return uint.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
        }
    }
}

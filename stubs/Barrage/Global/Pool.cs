// Stand-in for the engine's object pool: hands back a stored object or a new one.
using System.Collections.Generic;

namespace Barrage.Global
{
    public static class Pool<T> where T : new()
    {
        private static readonly Stack<T> items = new Stack<T>();
        private static int capacity = int.MaxValue;

        public static void SetCapacity(int count) { capacity = count; }

        public static T Fetch() { return items.Count > 0 ? items.Pop() : new T(); }

        public static void Insert(T item)
        {
            if (items.Count < capacity) items.Push(item);
        }
    }

    public static class ListShuffle
    {
        public static void Shuffle<T>(IList<T> list)
        {
            for (int i = list.Count - 1; i > 0; i--)
            {
                int j = GameMath.Random.Next(i + 1);
                T swap = list[i];
                list[i] = list[j];
                list[j] = swap;
            }
        }
    }
}

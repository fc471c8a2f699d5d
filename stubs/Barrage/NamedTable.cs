// Stand-in helper for the engine's named asset tables (TextureManager.Textures, ShaderManager.Shaders,
// ...): an index by name that hands back what was stored, or makes and keeps a blank placeholder.
using System;
using System.Collections.Generic;

namespace Barrage
{
    public class NamedTable<T>
    {
        private Dictionary<string, T> items = new Dictionary<string, T>();
        private Func<string, T> makePlaceholder;

        public NamedTable(Func<string, T> makePlaceholder)
        {
            this.makePlaceholder = makePlaceholder;
        }

        public T this[string name]
        {
            get
            {
                T item;
                if (!items.TryGetValue(name, out item))
                {
                    item = makePlaceholder(name);
                    items[name] = item;
                }
                return item;
            }
            set { items[name] = value; }
        }
    }
}

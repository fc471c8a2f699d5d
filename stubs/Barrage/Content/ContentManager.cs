// Stand-in for the engine's content manager: Load<XmlSource>(p) reads Content/p.xml; art (models,
// sounds, animations) is a blank placeholder.
using System.IO;
using Barrage.ContentPipeline;

namespace Barrage.Content
{
    public class ContentManager
    {
        public string RootDirectory { get; set; } = Path.Combine(System.AppContext.BaseDirectory, "Content");

        public T Load<T>(string assetName)
        {
            if (typeof(T) == typeof(XmlSource))
                return (T)(object)new XmlSource(File.ReadAllText(Path.Combine(RootDirectory, assetName + ".xml")));
            return default(T);
        }
    }
}

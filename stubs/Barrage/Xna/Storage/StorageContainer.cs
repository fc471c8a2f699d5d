// Stand-in for XNA 3.1's StorageContainer, which MonoGame lacks: a folder on disk.
namespace Microsoft.Xna.Framework.Storage
{
    public class StorageContainer
    {
        public StorageContainer(string path)
        {
            System.IO.Directory.CreateDirectory(path);
            Path = path;
        }

        public string Path { get; private set; }
    }
}

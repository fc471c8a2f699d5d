// Stand-in for the engine's storage manager: hands the game a container whose Path is a folder on
// disk ("saves" in the working directory unless Folder is set). Posted work runs at once.
using Microsoft.Xna.Framework.Storage;

namespace Barrage.GameUtils.Storage
{
    public delegate void StorageCallback(StorageContainer container, object parameters);

    public class StorageManager
    {
        public enum IOType { Read, Write }
        public enum IOPriority { Low, Normal, High }

        public static readonly StorageManager Instance = new StorageManager();

        public string Folder { get; set; } = "saves";

        public void Exec(StorageCallback callback, object parameters, IOType type)
        {
            callback(new StorageContainer(Folder), parameters);
        }

        public void Post(StorageCallback callback, object parameters, IOType type, IOPriority priority)
        {
            Exec(callback, parameters, type);
        }
    }
}

// Stand-in for the engine's storage device: a folder on disk.
namespace Barrage.Storage
{
    public class StorageDevice
    {
        public bool IsConnected { get { return true; } }
    }
}

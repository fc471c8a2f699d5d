// Stand-in for XNA 3.1's network packets and session properties, which MonoGame lacks. There is no
// network: packets are only bytes in memory.
using System.IO;

namespace Microsoft.Xna.Framework.Net
{
    public class PacketWriter : BinaryWriter
    {
        public PacketWriter() : base(new MemoryStream()) { }
    }

    public class PacketReader : BinaryReader
    {
        public PacketReader(byte[] data) : base(new MemoryStream(data)) { }
    }

    public class NetworkSessionProperties
    {
    }
}

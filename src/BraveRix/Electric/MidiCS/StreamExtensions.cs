using System.IO;

namespace BraveRix.Electric.MidiCS
{
    /// <summary>
    /// Writes the integer forms of the MIDI file format to a stream.
    /// </summary>
    public static class StreamExtensions
    {
        public static void WriteBE(this Stream s, int value)
        {
            s.Write(new byte[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value }, 0, 4);
        }

        public static void WriteBE(this Stream s, ushort value)
        {
            s.Write(new byte[] { (byte)(value >> 8), (byte)value }, 0, 2);
        }

        public static void WriteUInt24BE(this Stream s, uint value)
        {
            s.Write(new byte[] { (byte)(value >> 16), (byte)(value >> 8), (byte)value }, 0, 3);
        }

        /// <summary>
        /// Variable-length quantity: 7 bits per byte, most significant first, the high bit set on
        /// every byte but the last. For example, 128 is 0x81 0x00.
        /// </summary>
        public static void WriteMidiMultiByte(this Stream s, uint value)
        {
            var buf = new byte[5];
            var i = buf.Length;
            buf[--i] = (byte)(value & 0x7F);
            while ((value >>= 7) != 0)
            {
                buf[--i] = (byte)((value & 0x7F) | 0x80);
            }
            s.Write(buf, i, buf.Length - i);
        }
    }
}

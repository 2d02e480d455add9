using System.Collections.Generic;

namespace BraveRix.Electric.MidiCS
{
    /// <summary>
    /// Chunk ids as 4-byte big-endian ints, so they read "MThd" and "MTrk" in the file.
    /// </summary>
    public enum ChunkTypes
    {
        MThd = 0x4D546864,
        MTrk = 0x4D54726B
    }

    /// <summary>
    /// A standard MIDI file: its format (0, 1 or 2), ticks per quarter note and tracks.
    /// </summary>
    public class MidiFile
    {
        public MidiFile(int format, ushort ticksPerQN, List<MidiTrack> tracks)
        {
            Format = format;
            TicksPerQN = ticksPerQN;
            Tracks = tracks;
        }
        public int Format { get; private set; }
        public ushort TicksPerQN { get; private set; }
        public List<MidiTrack> Tracks { get; private set; }
    }
}

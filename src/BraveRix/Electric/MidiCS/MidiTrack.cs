/*
 * Holds one track's message list, total tick count and name, all set once by the constructor, plus
 * a settable Bpm and a shared static Grid.
 */
using System.Collections.Generic;

namespace BraveRix.Electric.MidiCS
{
    public class MidiTrack
    {
        public MidiTrack(List<IMidiMessage> messages, long totalTicks, string name)
        {
            Name = name;
            Messages = messages;
            TotalTicks = totalTicks;
        }
        public long TotalTicks { get; private set; }
        public string Name { get; private set; }
        public float Bpm { set; get; }
        public List<IMidiMessage> Messages { get; private set; }
        public static int Grid = 16;
    }
}

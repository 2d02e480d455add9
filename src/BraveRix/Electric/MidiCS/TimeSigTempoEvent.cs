namespace BraveRix.Electric.MidiCS
{
    /// <summary>
    /// Represents a position in the timeline that coorelates to a time and bpm.\nMeant to represent a change in the accompanying information.
    /// </summary>
    public class TimeSigTempoEvent
    {
        /// <summary>
        /// Marks a point on the timeline with its tick, time and bpm. NewTimeSig and NewTempo say
        /// which part changes at this point; the other values carry the settings already in force.
        /// </summary>
        public TimeSigTempoEvent(double time, double bpm, bool newtimesig, bool newTempo, byte num, byte denom, long ticks)
        {
            Time = time;
            Tick = ticks;
            BPM = bpm;
            NewTimeSig = newtimesig;
            NewTempo = newTempo;
            Numerator = num;
            Denominator = denom;
        }

        public double Time { get; private set; }
        public long Tick { get; private set; }
        public double BPM { get; private set; }
        public bool NewTimeSig { get; private set; }
        public bool NewTempo { get; private set; }
        public byte Numerator { get; private set; }
        public byte Denominator { get; private set; }
    }
}

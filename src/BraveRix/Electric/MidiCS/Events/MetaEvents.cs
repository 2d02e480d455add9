/*
 * Meta messages for MIDI tracks, each tagged with the MetaType byte that follows 0xFF in the file.
 * MetaEvent keeps delta time and type; TextMetaEvent adds a string shared by seven text kinds, and
 * the other classes keep the fields of their kind. MetaEvent implements IMidiMessage rather than
 * the IMidiEvent of ChannelEvent, yet both kinds go into one IMidiMessage list per track. Every
 * value is set once and stored without conversion or range check.
 */
namespace BraveRix.Electric.MidiCS.Events
{
    /// <summary>
    /// Meta event type numbers, the byte after 0xFF in the file.
    /// </summary>
    public enum MetaType : byte
    {
        /// <summary>
        /// These values are the type bytes of the file format, so they must keep their numbers; the
        /// byte base type keeps each to one byte.
        /// </summary>
        SequenceNumber = 0x00,
        Text = 0x01,
        Copyright = 0x02,
        TrackName = 0x03,
        InstrumentName = 0x04,
        Lyric = 0x05,
        Marker = 0x06,
        CuePoint = 0x07,
        ChannelPrefix = 0x20,
        EndOfTrack = 0x2F,
        Tempo = 0x51,
        SmpteOffset = 0x54,
        TimeSignature = 0x58,
        KeySignature = 0x59,
        SequencerSpecific = 0x7F
    }

    /// <summary>
    /// Base of the meta messages: delta time and meta type.
    /// </summary>
    public abstract class MetaEvent : IMidiMessage
    {
        /// <summary>
        /// Protected; each subclass fixes the MetaType, so callers never choose it.
        /// </summary>
        protected MetaEvent(uint deltaTime, MetaType metaType)
        {
            DeltaTime = deltaTime;
            MetaType = metaType;
        }
        public uint DeltaTime { get; private set; }
        public MetaType MetaType { get; private set; }
    }

    public class SequenceNumber : MetaEvent
    {
        public SequenceNumber(uint deltaTime, ushort number) : base(deltaTime, MetaType.SequenceNumber)
        {
            Number = number;
        }
        public ushort Number { get; private set; }
    }

    /// <summary>
    /// Base of the meta messages that carry ASCII text.
    /// </summary>
    public abstract class TextMetaEvent : MetaEvent
    {
        protected TextMetaEvent(uint deltaTime, MetaType metaType, string text) : base(deltaTime, metaType)
        {
            // Stored as given, null included; no length limit or encoding is applied here.
            Text = text;
        }
        public string Text { get; private set; }
    }

    public class TextEvent : TextMetaEvent
    {
        public TextEvent(uint deltaTime, string text) : base(deltaTime, MetaType.Text, text) { }
    }

    public class CopyrightNotice : TextMetaEvent
    {
        public CopyrightNotice(uint deltaTime, string text) : base(deltaTime, MetaType.Copyright, text) { }
    }

    /// <summary>
    /// The example gives each track's name both as this event at delta 0 and as the MidiTrack name
    /// argument.
    /// </summary>
    public class TrackName : TextMetaEvent
    {
        public TrackName(uint deltaTime, string text) : base(deltaTime, MetaType.TrackName, text) { }
    }

    public class InstrumentName : TextMetaEvent
    {
        public InstrumentName(uint deltaTime, string text) : base(deltaTime, MetaType.InstrumentName, text) { }
    }

    public class Lyric : TextMetaEvent
    {
        public Lyric(uint deltaTime, string text) : base(deltaTime, MetaType.Lyric, text) { }
    }

    public class Marker : TextMetaEvent
    {
        public Marker(uint deltaTime, string text) : base(deltaTime, MetaType.Marker, text) { }
    }

    public class CuePoint : TextMetaEvent
    {
        public CuePoint(uint deltaTime, string text) : base(deltaTime, MetaType.CuePoint, text) { }
    }

    public class ChannelPrefix : MetaEvent
    {
        public ChannelPrefix(uint deltaTime, byte channel) : base(deltaTime, MetaType.ChannelPrefix)
        {
            Channel = channel;
        }
        public byte Channel { get; private set; }
    }

    public class EndOfTrackEvent : MetaEvent
    {
        /// <summary>
        /// Carries no data beyond delta time; the example ends each track with one at delta 0.
        /// </summary>
        public EndOfTrackEvent(uint deltaTime) : base(deltaTime, MetaType.EndOfTrack) { }
    }

    public class TempoEvent : MetaEvent
    {
        /// <summary>
        /// microsPerQn fits in 24 bits; 500000 is 120 bpm.
        /// </summary>
        public TempoEvent(uint deltaTime, uint microsPerQn) : base(deltaTime, MetaType.Tempo)
        {
            // No 24-bit check, so a value above 16777215 is kept as is; bpm is 60,000,000 divided
            // by this value, e.g. 400000 gives 150.
            MicrosPerQn = microsPerQn;
        }
        public uint MicrosPerQn { get; private set; }
    }

    public class SmpteOffset : MetaEvent
    {
        public SmpteOffset(uint deltaTime, byte hours, byte minutes, byte seconds, byte frames, byte frameHundredths) : base(deltaTime, MetaType.SmpteOffset)
        {
            Hours = hours;
            Minutes = minutes;
            Seconds = seconds;
            Frames = frames;
            // FrameHundredths is a fraction of one frame in hundredths, so 50 is half a frame.
            FrameHundredths = frameHundredths;
        }
        public byte Hours { get; private set; }
        public byte Minutes { get; private set; }
        public byte Seconds { get; private set; }
        public byte Frames { get; private set; }
        public byte FrameHundredths { get; private set; }
    }

    /// <summary>
    /// Fields hold the file's values: denominator is a power of two (2 means a quarter note), for
    /// 4/4 usually 4, 2, 24, 8.
    /// </summary>
    public class TimeSignature : MetaEvent
    {
        public TimeSignature(uint deltaTime, byte numerator, byte denominator, byte clocksPerTick, byte thirtySecondNotesPer24Clocks) : base(deltaTime, MetaType.TimeSignature)
        {
            Numerator = numerator;
            // For example, 3/8 is stored as numerator 3, denominator 3, since 8 is 2^3.
            Denominator = denominator;
            ClocksPerTick = clocksPerTick;
            ThirtySecondNotesPer24Clocks = thirtySecondNotesPer24Clocks;
        }
        public byte Numerator { get; private set; }
        public byte Denominator { get; private set; }
        public byte ClocksPerTick { get; private set; }
        public byte ThirtySecondNotesPer24Clocks { get; private set; }
    }

    /// <summary>
    /// Sharps is the signed count as a byte (flats negative, e.g. 0xFF for one flat); Tonality is
    /// 0 for major, 1 for minor.
    /// </summary>
    public class KeySignature : MetaEvent
    {
        public KeySignature(uint deltaTime, byte sharps, byte tonality) : base(deltaTime, MetaType.KeySignature)
        {
            // Cast to sbyte for the count: 0xFE gives -2, two flats, and 0x03 three sharps.
            Sharps = sharps;
            Tonality = tonality;
        }
        public byte Sharps { get; private set; }
        public byte Tonality { get; private set; }
    }

    public class SequencerSpecificEvent : MetaEvent
    {
        public SequencerSpecificEvent(uint deltaTime, byte[] data) : base(deltaTime, MetaType.SequencerSpecific)
        {
            // Kept by reference, not copied, so later changes to the caller's array show through
            // Data.
            Data = data;
        }
        public byte[] Data { get; private set; }
    }
}

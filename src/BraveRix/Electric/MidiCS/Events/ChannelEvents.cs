/*
 * Immutable channel messages for MIDI tracks: each subclass hands its MidiEventType to
 * ChannelEvent, which keeps delta time, channel and type, and then stores its own data bytes.
 * Values are set once in the constructor with no range check, so a channel above 15 or a data byte
 * above 127 is kept as given. Only PitchBendEvent reshapes its input.
 */
namespace BraveRix.Electric.MidiCS.Events
{
    /// <summary>
    /// Base of the channel messages: delta time, channel and type.
    /// </summary>
    public abstract class ChannelEvent : IMidiEvent
    {
        /// <summary>
        /// Protected, so only subclasses create channel events, each fixing its own type.
        /// </summary>
        protected ChannelEvent(uint deltaTime, byte channel, MidiEventType type)
        {
            DeltaTime = deltaTime;
            Channel = channel;
            Type = type;
        }
        /// <summary>
        /// Ticks since the previous event of the same track; in the example a note-off at 96 ends a
        /// note one quarter after its note-on.
        /// </summary>
        public uint DeltaTime { get; private set; }
        public byte Channel { get; private set; }
        public MidiEventType Type { get; private set; }
    }

    public class NoteOffEvent : ChannelEvent
    {
        public NoteOffEvent(uint deltaTime, byte channel, byte key, byte velocity) : base(deltaTime, channel, MidiEventType.NoteOff)
        {
            Key = key;
            Velocity = velocity;
        }
        public byte Key { get; private set; }
        public byte Velocity { get; private set; }
    }

    public class NoteOnEvent : ChannelEvent
    {
        public NoteOnEvent(uint deltaTime, byte channel, byte key, byte velocity) : base(deltaTime, channel, MidiEventType.NoteOn)
        {
            Key = key;
            Velocity = velocity;
        }
        public byte Key { get; private set; }
        public byte Velocity { get; private set; }
    }

    public class NotePressureEvent : ChannelEvent
    {
        public NotePressureEvent(uint deltaTime, byte channel, byte key, byte pressure) : base(deltaTime, channel, MidiEventType.NotePressure)
        {
            Key = key;
            Pressure = pressure;
        }
        public byte Key { get; private set; }
        public byte Pressure { get; private set; }
    }

    public class ControllerEvent : ChannelEvent
    {
        public ControllerEvent(uint deltaTime, byte channel, byte controller, byte value) : base(deltaTime, channel, MidiEventType.Controller)
        {
            Controller = controller;
            Value = value;
        }
        public byte Controller { get; private set; }
        public byte Value { get; private set; }
    }

    public class ProgramChgEvent : ChannelEvent
    {
        public ProgramChgEvent(uint deltaTime, byte channel, byte program) : base(deltaTime, channel, MidiEventType.ProgramChange)
        {
            Program = program;
        }
        public byte Program { get; private set; }
    }

    public class ChannelPressureEvent : ChannelEvent
    {
        public ChannelPressureEvent(uint deltaTime, byte channel, byte pressure) : base(deltaTime, channel, MidiEventType.ChannelPressure)
        {
            Pressure = pressure;
        }
        public byte Pressure { get; private set; }
    }

    public class PitchBendEvent : ChannelEvent
    {
        /// <summary>
        /// bend is the 14-bit value, 0 to 16383 with 8192 the centre.
        /// </summary>
        public PitchBendEvent(uint deltaTime, byte channel, ushort bend) : base(deltaTime, channel, MidiEventType.PitchBend)
        {
            // Example: the centre 8192 is 0x2000, with low 7 bits 0 and high 7 bits 0x40, so Bend
            // is 0x0040; 16383 gives 0x7F7F, and bits above the 14th are masked off.
            Bend = (ushort)(((bend & 0x7F) << 8) | ((bend >> 7) & 0x7F));
        }
        /// <summary>
        /// The two data bytes in file order: the low 7 bits in the high byte, the high 7 bits in
        /// the low byte, so a big-endian write gives LSB then MSB as MIDI wants.
        /// </summary>
        public ushort Bend { get; private set; }
    }
}

namespace BraveRix.Electric.MidiCS
{
    /// <summary>
    /// Channel event types; each value is the high nibble of the status byte.
    /// </summary>
    public enum MidiEventType : byte
    {
        NoteOff = 0x80,
        NoteOn = 0x90,
        NotePressure = 0xA0,
        Controller = 0xB0,
        ProgramChange = 0xC0,
        ChannelPressure = 0xD0,
        PitchBend = 0xE0
    }

    /// <summary>
    /// Any message of a track, with its ticks since the previous message.
    /// </summary>
    public interface IMidiMessage
    {
        uint DeltaTime { get; }
    }

    /// <summary>
    /// A channel message; its status byte is Type ORed with Channel (0-15).
    /// </summary>
    public interface IMidiEvent : IMidiMessage
    {
        byte Channel { get; }
        MidiEventType Type { get; }
    }
}

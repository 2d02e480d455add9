namespace BraveRix.Electric.MidiCS.Events
{
    /// <summary>
    /// A system exclusive message, written as 0xF0, the length, then Data as given (Data ends
    /// with 0xF7).
    /// </summary>
    public class SysexEvent : IMidiMessage
    {
        public SysexEvent(uint deltaTime, byte[] data)
        {
            DeltaTime = deltaTime;
            Data = data;
        }
        public uint DeltaTime { get; private set; }
        public byte[] Data { get; private set; }
    }
}

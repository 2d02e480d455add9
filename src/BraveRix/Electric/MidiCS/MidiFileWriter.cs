/*
 * Serializes a MidiFile into a Standard MIDI File byte stream. WriteSMF writes the MThd header,
 * then one MTrk chunk per track whose body writeMessage builds message by message. Each body is
 * first written into a MemoryStream so its byte length is known before the chunk's length field is
 * written. The static running_status field is shared by both methods: writeMessage skips a channel
 * status byte equal to the last one written, and WriteSMF resets it at every track. The isDone
 * callback reports success or failure; failures are also logged and rethrown.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using BraveRix.Electric.MidiCS.Events;
using UnityEngine.Assertions;
using UnityEngine;

namespace BraveRix.Electric.MidiCS
{
    public class MidiFileWriter
    {
        private static int tick = 0;
        /// <summary>
        /// Last channel status byte written; 0 means the next channel event must write its status
        /// byte. It is static, so every call in the process shares it.
        /// </summary>
        private static byte running_status = 0;
        /// <summary>
        /// The header is chunk type, length 6, format, track count and ticks per quarter note, all
        /// big-endian, followed by the tracks in list order. isDone is optional; on failure it gets
        /// false before the exception is logged and rethrown, so the caller sees both.
        /// </summary>
        static public void WriteSMF(MidiFile f, Stream s, Action<bool> isDone)
        {
            try
            {
                s.WriteBE((int)(ChunkTypes.MThd));
                s.WriteBE(6);
                s.WriteBE((ushort)f.Format);
                s.WriteBE((ushort)f.Tracks.Count);
                s.WriteBE(f.TicksPerQN);
                foreach (var t in f.Tracks)
                {
                    // Running status does not carry across chunks.
                    running_status = 0;
                    s.WriteBE((int)(ChunkTypes.MTrk));
                    // Count * 3 is only a starting capacity, e.g. 100 messages reserve 300 bytes;
                    // the MemoryStream grows as needed.
                    using (var trackStream = new MemoryStream(t.Messages.Count * 3))
                    {
                        foreach (var e in t.Messages)
                        {
                            writeMessage(e, trackStream);
                        }
                        // The chunk length is the buffered byte count, written before the body; it
                        // excludes the 8 bytes of chunk type and length.
                        s.WriteBE((int)trackStream.Length);
                        trackStream.Position = 0;
                        trackStream.WriteTo(s);
                    }
                }
                // This runs inside the try, so an exception thrown by the callback itself reaches
                // the catch, which then calls isDone(false) as well.
                if (isDone != null)
                    isDone(true);
            }
            catch (Exception ex)
            {
                if (isDone != null)
                    isDone(false);
                Debug.LogException(ex);
                throw;
            }
        }

        /// <summary>
        /// Writes the delta time first, then channel event, meta event or sysex bytes chosen by the
        /// message's runtime type. A message matching none of these produces only its delta time.
        /// </summary>
        private static void writeMessage(IMidiMessage m, Stream s)
        {
            s.WriteMidiMultiByte(m.DeltaTime);
            if (m is IMidiEvent)
            {
                var iev = m as IMidiEvent;
                // Channel and type are ORed into one status byte. When consecutive channel events
                // give the same byte, only the first writes it and the later ones emit just their
                // data bytes; a different byte replaces running_status.
                var b = (byte)(iev.Channel | (byte)iev.Type);
                if (b != running_status)
                {
                    s.WriteByte(b);
                    running_status = b;
                }
                // Key-based events and controllers carry two data bytes; program change and
                // channel pressure carry one.
                if (iev is NoteOffEvent)
                {
                    var oef = iev as NoteOffEvent;
                    s.WriteByte(oef.Key);
                    s.WriteByte(oef.Velocity);

                }
                else if (iev is NoteOnEvent)
                {
                    var oef = iev as NoteOnEvent;
                    s.WriteByte(oef.Key);
                    s.WriteByte(oef.Velocity);

                }
                else if (iev is NotePressureEvent)
                {
                    var oef = iev as NotePressureEvent;
                    s.WriteByte(oef.Key);
                    s.WriteByte(oef.Pressure);

                }
                else if (iev is ControllerEvent)
                {
                    var oef = iev as ControllerEvent;
                    s.WriteByte(oef.Controller);
                    s.WriteByte(oef.Value);

                }
                else if (iev is ProgramChgEvent)
                {
                    var oef = iev as ProgramChgEvent;
                    s.WriteByte(oef.Program);

                }
                else if (iev is ChannelPressureEvent)
                {
                    var oef = iev as ChannelPressureEvent;
                    s.WriteByte(oef.Pressure);

                }
                else if (iev is PitchBendEvent)
                {
                    var oef = iev as PitchBendEvent;
                    s.WriteBE(oef.Bend);
                }
            }
            else if (m is MetaEvent)
            {
                var me = m as MetaEvent;
                // Meta events cancel running status, so the next channel event writes its status
                // byte again.
                running_status = 0;
                // Meta layout: 0xFF, the meta type byte, a length written with WriteMidiMultiByte,
                // then that many data bytes.
                s.WriteByte(0xFF);
                s.WriteByte((byte)me.MetaType);
                if (me is SequenceNumber)
                {
                    var oef = me as SequenceNumber;
                    s.WriteMidiMultiByte(2);
                    s.WriteBE(oef.Number);
                }
                else if (me is TextEvent)
                {
                    var oef = me as TextEvent;
                    // The length is the character count; ASCII encoding yields one byte per
                    // character, with non-ASCII characters replaced by '?', so it matches the
                    // bytes written.
                    s.WriteMidiMultiByte((uint)oef.Text.Length);
                    s.Write(System.Text.Encoding.ASCII.GetBytes(oef.Text), 0, oef.Text.Length);
                }
                else if (me is CopyrightNotice)
                {
                    var oef = me as CopyrightNotice;
                    s.WriteMidiMultiByte((uint)oef.Text.Length);
                    s.Write(System.Text.Encoding.ASCII.GetBytes(oef.Text), 0, oef.Text.Length);
                }
                else if (me is TrackName)
                {
                    var oef = me as TrackName;
                    s.WriteMidiMultiByte((uint)oef.Text.Length);
                    s.Write(System.Text.Encoding.ASCII.GetBytes(oef.Text), 0, oef.Text.Length);
                }
                else if (me is InstrumentName)
                {
                    var oef = me as InstrumentName;
                    s.WriteMidiMultiByte((uint)oef.Text.Length);
                    s.Write(System.Text.Encoding.ASCII.GetBytes(oef.Text), 0, oef.Text.Length);
                }
                else if (me is Lyric)
                {
                    var oef = me as Lyric;
                    s.WriteMidiMultiByte((uint)oef.Text.Length);
                    s.Write(System.Text.Encoding.ASCII.GetBytes(oef.Text), 0, oef.Text.Length);
                }
                else if (me is Marker)
                {
                    var oef = me as Marker;
                    s.WriteMidiMultiByte((uint)oef.Text.Length);
                    s.Write(System.Text.Encoding.ASCII.GetBytes(oef.Text), 0, oef.Text.Length);
                }
                else if (me is CuePoint)
                {
                    var oef = me as CuePoint;
                    s.WriteMidiMultiByte((uint)oef.Text.Length);
                    s.Write(System.Text.Encoding.ASCII.GetBytes(oef.Text), 0, oef.Text.Length);
                }
                else if (me is ChannelPrefix)
                {
                    var oef = me as ChannelPrefix;
                    s.WriteMidiMultiByte(1);
                    s.WriteByte(oef.Channel);
                }
                else if (me is EndOfTrackEvent)
                {
                    // End of track has zero length and no data.
                    s.WriteMidiMultiByte(0);
                }
                else if (me is TempoEvent)
                {
                    var oef = me as TempoEvent;
                    s.WriteMidiMultiByte(3);
                    // Tempo is microseconds per quarter note in three big-endian bytes.
                    s.WriteUInt24BE(oef.MicrosPerQn);
                }
                else if (me is SmpteOffset)
                {
                    var oef = me as SmpteOffset;
                    s.WriteMidiMultiByte(5);
                    var barray = new byte[] { oef.Hours, oef.Minutes, oef.Seconds, oef.Frames, oef.FrameHundredths };
                    s.Write(barray, 0, 5);
                }
                else if (me is TimeSignature)
                {
                    var oef = me as TimeSignature;
                    s.WriteMidiMultiByte(4);
                    var barray = new byte[] { oef.Numerator, oef.Denominator, oef.ClocksPerTick, oef.ThirtySecondNotesPer24Clocks };
                    s.Write(barray, 0, 4);
                }
                else if (me is KeySignature)
                {
                    var oef = me as KeySignature;
                    s.WriteMidiMultiByte(2);
                    s.WriteByte(oef.Sharps);
                    s.WriteByte(oef.Tonality);
                }
                else if (me is SequencerSpecificEvent)
                {
                    var oef = me as SequencerSpecificEvent;
                    s.WriteMidiMultiByte((uint)oef.Data.Length);
                    s.Write(oef.Data, 0, oef.Data.Length);
                }
            }
            else if (m is SysexEvent)
            {
                var se = m as SysexEvent;
                // Sysex also cancels running status; its layout is 0xF0, the data length, then the
                // data bytes.
                running_status = 0;
                s.WriteByte(0xF0);
                s.WriteMidiMultiByte((uint)se.Data.Length);
                s.Write(se.Data, 0, se.Data.Length);
            }
        }
    }
}

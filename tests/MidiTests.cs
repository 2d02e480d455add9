/*
 * Checks MidiFileWriter.WriteSMF byte by byte: the header and track chunks of a two-track file,
 * the offsets of a tempo and a pitch-bend event, and the delta times and running status of single
 * events. Sample builds the format 1 file, BE32 reads big-endian chunk lengths, and Track writes
 * one track and returns only its event bytes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BraveRix.Electric.MidiCS;
using BraveRix.Electric.MidiCS.Events;
using Xunit;

namespace Tests
{
    public class MidiTests
    {
        private static MidiFile Sample()
        {
            var t1 = new List<IMidiMessage> {
                new TrackName(0, "Piano"), new TempoEvent(0, 500000), new TimeSignature(0, 4, 2, 24, 8),
                new NoteOnEvent(0, 0, 60, 100), new NoteOnEvent(0, 0, 64, 100),
                new NoteOffEvent(127, 0, 60, 64), new NoteOffEvent(128, 0, 64, 64),
                new ControllerEvent(0, 0, 7, 100), new ProgramChgEvent(0, 0, 5),
                new PitchBendEvent(16383, 0, 8192), new SysexEvent(0, new byte[] { 0x7E, 0x7F, 0x09, 0x01, 0xF7 }),
                new EndOfTrackEvent(0) };
            var t2 = new List<IMidiMessage> { new TrackName(0, "Bass"), new NoteOnEvent(0, 1, 36, 90), new NoteOffEvent(96, 1, 36, 0), new EndOfTrackEvent(0) };
            return new MidiFile(1, 96, new List<MidiTrack> { new MidiTrack(t1, 255, "Piano"), new MidiTrack(t2, 96, "Bass") });
        }

        private static int BE32(byte[] b, int i) { return (b[i] << 24) | (b[i + 1] << 16) | (b[i + 2] << 8) | b[i + 3]; }

        private static byte[] Track(params IMidiMessage[] messages)
        {
            var ms = new MemoryStream();
            MidiFileWriter.WriteSMF(new MidiFile(0, 96, new List<MidiTrack> { new MidiTrack(messages.ToList(), 0, "t") }), ms, null);
            // Skipping 22 bytes drops the 14-byte header chunk and the 8-byte track chunk header.
            return ms.ToArray().Skip(22).ToArray();
        }

        [Fact]
        public void WritesStandardMidiFile()
        {
            var ms = new MemoryStream();
            bool? done = null;
            MidiFileWriter.WriteSMF(Sample(), ms, ok => done = ok);
            var b = ms.ToArray();
            Assert.True(done);
            // The header is chunk tag, length 6, format 1, two tracks and division 96, all
            // big-endian.
            Assert.Equal(new byte[] { 0x4D, 0x54, 0x68, 0x64, 0, 0, 0, 6, 0, 1, 0, 2, 0, 96 }, b.Take(14).ToArray());
            Assert.Equal("MTrk", System.Text.Encoding.ASCII.GetString(b, 14, 4));
            int len1 = BE32(b, 18), at2 = 22 + len1;
            Assert.Equal("MTrk", System.Text.Encoding.ASCII.GetString(b, at2, 4));
            Assert.Equal(b.Length - at2 - 8, BE32(b, at2 + 4));
            // The first track's 63 bytes run from offset 22 through its end-of-track event. The
            // second track's length must cover every byte after its own 8-byte chunk header.
            Assert.Equal(63, len1);
            // tempo 500000 in 24 bits, pitch bend 8192 as LSB 0x00 then MSB 0x40
            Assert.Equal(new byte[] { 0xFF, 0x51, 3, 0x07, 0xA1, 0x20 }, b.Skip(32).Take(6).ToArray());
            // The track name takes bytes 22 to 30, so the tempo's delta is at 31 and its meta
            // bytes start at 32. At 68, 0xFF 0x7F is the pitch bend's delta 16383 in
            // variable-length form, then status 0xE0.
            Assert.Equal(new byte[] { 0xFF, 0x7F, 0xE0, 0x00, 0x40 }, b.Skip(68).Take(5).ToArray());

            done = null;
            // A read-only stream makes the write throw NotSupportedException, and the callback
            // still runs with false.
            Assert.Throws<NotSupportedException>(() => MidiFileWriter.WriteSMF(Sample(), new MemoryStream(new byte[0], false), ok => done = ok));
            Assert.False(done);
        }

        [Fact]
        public void VariableLengthAndRunningStatus()
        {
            // the second note-on omits its status; after a meta event it is written again
            Assert.Equal(new byte[] { 0x00, 0x90, 60, 100, 0x7F, 64, 100, 0x00, 0xFF, 0x06, 1, 0x41, 0x81, 0x00, 0x90, 67, 100 },
                Track(new NoteOnEvent(0, 0, 60, 100), new NoteOnEvent(127, 0, 64, 100), new Marker(0, "A"), new NoteOnEvent(128, 0, 67, 100)));
            // a new track starts with its status byte even when the last one ended without a meta event
            Assert.Equal(new byte[] { 0x00, 0x90, 60, 100 }, Track(new NoteOnEvent(0, 0, 60, 100)));
        }
    }
}

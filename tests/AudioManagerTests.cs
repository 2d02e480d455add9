/*
 * Runs Lua scripts against the game's AudioManager through the registered wrapper, then checks the
 * AudioSources under the manager's object as frames advance. The constructor gives each test its
 * own temp streaming-assets folder holding bgm and hit WAVs. It also resets the static switch and
 * volume settings and exposes the Electric manager to Lua as the global am. Checks after a Lua
 * call run FrameRunner so that clip loading, fades and stops take effect.
 */
using System;
using System.IO;
using System.Linq;
using LuaFramework;
using LuaInterface;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Lua scripts drive the game's AudioManager through LuaFramework_AudioManagerWrap on a real Lua 5.4.
    /// </summary>
    [Collection("Engine")]
    public class AudioManagerTests : IDisposable
    {
        readonly LuaState lua;
        readonly AudioManager am;

        public AudioManagerTests()
        {
            FrameRunner.Reset();
            // A fresh GUID folder per test keeps files from other tests or runs out of the paths
            // the manager reads.
            string root = Path.Combine(Path.GetTempPath(), "audiotests", Guid.NewGuid().ToString("N"));
            FrameRunner.StreamingAssetsPath = Path.Combine(root, "StreamingAssets");
            FrameRunner.PersistentDataPath = Path.Combine(root, "data");
            // The files sit under Electric/Audio, matching the manager name and the folder the
            // scripts pass; clips are asked for by file name without extension.
            string audio = Path.Combine(root, "StreamingAssets", "Electric", "Audio");
            Directory.CreateDirectory(audio);
            File.WriteAllBytes(Path.Combine(audio, "bgm.wav"), TestWorld.Wav(16000));
            File.WriteAllBytes(Path.Combine(audio, "hit.wav"), TestWorld.Wav(8000));
            // Switches and volumes are static, so they are set back on and to full here in case an
            // earlier test changed them.
            AudioManager.SetMusicSwitchState(true);
            AudioManager.SetSoundSwitchState(true);
            AudioManager.SetMusicVolume(1f);
            AudioManager.SetSoundVolume(1f);
            lua = new LuaState();
            lua.Start();
            LuaFramework_AudioManagerWrap.Register(lua);
            am = LuaHelper.GetAudioManager("Electric");
            lua["am"] = am;
        }

        public void Dispose()
        {
            lua.Dispose();
        }

        /// <summary>
        /// Counts only sources that are playing right now among the manager's children.
        /// </summary>
        AudioSource[] Playing()
        {
            return am.GetComponentsInChildren<AudioSource>().Where(s => s.isPlaying).ToArray();
        }

        [Fact]
        public void LuaScriptPlaysFadesAndStops()
        {
            lua.DoString(@"
                AudioManager.SetMusicSwitchState(false)
                assert(AudioManager.GetMusicSwitchState() == false)
                AudioManager.SetMusicSwitchState(true)
                AudioManager.SetMusicVolume(0.5)
                AudioManager.SetSoundVolume(0.25)
                assert(AudioManager.GetMusicVolume() == 0.5 and AudioManager.GetSoundVolume() == 0.25)
                local first = am:PlayMusic('Audio', 'bgm', true)
                assert(am:GetMusicID() == first)
                music = am:PlayMusic('Audio', 'bgm', true)
                assert(music ~= first and am:GetMusicID() == music)
                local a, b = am:PlaySound('Audio', 'hit'), am:PlaySound('Audio', 'hit')
                assert(a ~= b and a ~= music)");
            // Waits at most 5 s for the two hits and the second bgm; the checks below show exactly
            // one looping bgm, so the first is no longer playing.
            Assert.True(FrameRunner.RunUntil(() => Playing().Length == 3, 5f));
            FrameRunner.Run(0.2f);
            Assert.Single(Playing(), s => s.clip.name == "bgm" && s.loop && s.volume == 0.5f);
            Assert.Equal(2, Playing().Count(s => s.clip.name == "hit" && s.volume == 0.25f));

            // StopByPrefix('hi') stops both hits. After 1.1 s the fade has brought the music to
            // volume 0. The sound switch leaves the music unmuted, while the music switch mutes it
            // at once without a frame.
            lua.DoString("am:StopByPrefix('hi') am:FadeOut(music, 0, 1) AudioManager.SoundOnOff(0)");
            FrameRunner.Run(1.1f);
            AudioSource bgm = Playing().Single();
            Assert.Equal(0f, bgm.volume);
            Assert.False(bgm.mute);
            lua.DoString("AudioManager.MusicOnOff(0)");
            Assert.True(bgm.mute);

            // Stop('bgm') resets GetMusicID to -1, and after StopAll and half a second no
            // AudioSource remains, so stopped sources are removed, not kept.
            lua.DoString("am:Stop('bgm') assert(am:GetMusicID() == -1) am:PlaySound('Audio', 'hit') am:StopAll()");
            FrameRunner.Run(0.5f);
            Assert.Empty(am.GetComponentsInChildren<AudioSource>());
        }

        [Fact]
        public void OverloadsFollowArgumentTypes()
        {
            // Both forms start music; the id of the second, the (name, bool) form, becomes the
            // music id, and only one source ends up playing.
            object[] ids = lua.DoString("return am:PlayMusic('Audio', 'bgm'), am:PlayMusic('bgm', false)");
            Assert.Equal(ids[1], lua.DoString("return am:GetMusicID()")[0]);
            Assert.True(FrameRunner.RunUntil(() => Playing().Length == 1, 5f));
            Assert.False(Playing()[0].loop);   // (name, bool): the loop flag, folder "Audio"

            lua.DoString("am:Stop(am:GetMusicID())");   // number: by id
            Assert.Empty(Playing());
            // Without the bool, PlayMusic(folder, name) loops.
            lua.DoString("am:PlayMusic('Audio', 'bgm')");
            Assert.True(FrameRunner.RunUntil(() => Playing().Length == 1, 5f));
            Assert.True(Playing()[0].loop);
            lua.DoString("am:Stop('bgm')");   // string: by name
            Assert.Empty(Playing());

            // A call matching no overload raises a LuaException naming the method; under pcall the
            // same message comes back as the second result.
            LuaException e = Assert.Throws<LuaException>(() => lua.DoString("am:PlayMusic()"));
            Assert.Contains("invalid arguments to method: LuaFramework.AudioManager.PlayMusic", e.Message);
            // r[2] is pcall's false for StopAll given an extra number, and r[3] is its message.
            object[] r = lua.DoString("local ok, m = pcall(am.Stop, am, true) return ok, m, pcall(am.StopAll, am, 1)");
            Assert.Equal(false, r[0]);
            Assert.Contains("invalid arguments to method: LuaFramework.AudioManager.Stop", (string)r[1]);
            Assert.Contains("invalid arguments to method: LuaFramework.AudioManager.StopAll", (string)r[3]);
            // With the colon call am is argument 1, so the number 5 is reported as argument 2.
            Assert.Contains("bad argument #2", Assert.Throws<LuaException>(() => lua.DoString("am:StopByPrefix(5)")).Message);
            // The parentheses keep only pcall's first result: calling PlayMusic on the class with
            // two strings and no instance fails.
            Assert.Equal(new object[] { true, false }, lua.DoString("return am == am, (pcall(AudioManager.PlayMusic, 'bgm', 'x'))"));
        }
    }
}

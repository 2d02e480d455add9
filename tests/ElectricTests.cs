/*
 * Runs Lua scripts against the Electric game's Helper wrapper, covering configs, music download
 * and caching, beat and onset callbacks, stages, touch routing and pause. MakeGame writes the game
 * files and Serve hands them out over local HTTP. StartLua registers Helper and a log global, and
 * LoadConfigs points Helper at a config folder. Scripts append to the log through add, and tests
 * compare the whole log, so callback order is checked too. One test drives MusicController and
 * RhythmTool directly to pin down the onset filter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;
using System.Threading;
using BraveRix.Electric;
using LuaInterface;
using UnityEngine;
using Xunit;

namespace Tests
{
    [Collection("Engine")]
    public class ElectricTests
    {
        /// <summary>
        /// A game folder under a temp streaming-assets folder: configs for stages 1 to 3 (a 1 s
        /// WAV and its rhythm each) and a bundle holding the prefab Stage1 with a Character child.
        /// Returns the folder; it is also served over http (the music info's remote URLs).
        /// </summary>
        static string MakeGame()
        {
            string game = Path.Combine(TestWorld.DataRoot, "StreamingAssets", "Electric");
            Directory.CreateDirectory(Path.Combine(game, "Configs"));
            Directory.CreateDirectory(Path.Combine(game, "Music"));
            Directory.CreateDirectory(Path.Combine(game, "Bundles"));
            // Streaming assets point at the parent folder, so Electric is the game's folder name
            // beneath it.
            FrameRunner.StreamingAssetsPath = Path.GetDirectoryName(game);
            StringBuilder musics = new StringBuilder();
            for (int id = 1; id <= 3; id++)
            {
                File.WriteAllBytes(Path.Combine(game, "Music", "s" + id + ".wav"), TestWorld.Wav(8000));
                // Every rhythm has beats at 0.1 s and 0.6 s and onsets at 0.2 s (Low, rank 4,
                // strength 1) and 0.3 s (Mid, rank 1, strength 30).
                File.WriteAllText(Path.Combine(game, "Music", "s" + id + ".txt"), "beat 0.1 120\nbeat 0.6 120\nonset 0.2 Low 4 1\nonset 0.3 Mid 1 30\n");
                // Audio and rhythm URLs are relative to the Configs folder, so the same info file
                // works when served over http.
                musics.Append(id > 1 ? "," : "").Append("{\"stageId\":" + id + ",\"audioUrl\":\"../Music/s" + id + ".wav\",\"rhythmUrl\":\"../Music/s" + id + ".txt\"}");
            }
            File.WriteAllText(Path.Combine(game, "Configs", Helper.MusicInfoFile), "{\"musics\":[" + musics + "]}");
            File.WriteAllText(Path.Combine(game, "Configs", Helper.StageInfoFile), "{\"stages\":[{\"stageId\":1,\"name\":\"One\"}]}");
            // The bundle is a zip archive whose entry Stage1.prefab describes the prefab as JSON,
            // with one child named Character.
            using (ZipArchive zip = ZipFile.Open(Path.Combine(game, "Bundles", "stage1.bundle"), ZipArchiveMode.Create))
            using (StreamWriter w = new StreamWriter(zip.CreateEntry("Stage1.prefab").Open()))
                w.Write("{\"name\":\"Stage1\",\"children\":[{\"name\":\"Character\"}]}");
            return game;
        }

        /// <summary>
        /// Serves the files of folder at the returned http://127.0.0.1:port/ until the listener stops.
        /// </summary>
        static string Serve(string folder, out HttpListener listener)
        {
            // The URL ends with a slash, so callers append Configs or Other/ directly.
            string url = "http://127.0.0.1:" + TestWorld.FreePort() + "/";
            HttpListener http = listener = new HttpListener();
            http.Prefixes.Add(url);
            http.Start();
            // Requests are served one at a time on a background thread, which does not keep the
            // process alive; a missing file gets 404 and an empty body. Once the listener stops,
            // GetContext throws, the catch swallows it and the IsListening check ends the loop.
            new Thread(() =>
            {
                while (http.IsListening)
                {
                    try
                    {
                        HttpListenerContext c = http.GetContext();
                        string file = Path.Combine(folder, c.Request.Url.AbsolutePath.TrimStart('/'));
                        byte[] body = File.Exists(file) ? File.ReadAllBytes(file) : new byte[0];
                        c.Response.StatusCode = File.Exists(file) ? 200 : 404;
                        c.Response.OutputStream.Write(body, 0, body.Length);
                        c.Response.Close();
                    }
                    catch (Exception) { }
                }
            }) { IsBackground = true }.Start();
            return url;
        }

        static LuaState StartLua()
        {
            LuaState lua = new LuaState();
            lua.Start();
            BraveRix_Electric_HelperWrap.Register(lua);
            // add appends its text and a semicolon to the global log, which tests read back whole.
            lua.DoString("log = '' function add(s) log = log .. s .. ';' end");
            return lua;
        }

        static string Log(LuaState lua)
        {
            return (string)lua["log"];
        }

        static void LoadConfigs(LuaState lua, string root)
        {
            // The config folder is passed as both arguments; the call returns only after the
            // callback has logged configs, and fails otherwise.
            lua["root"] = root + "Configs";
            lua.DoString("Helper.LoadConfigs(root, root, function() add('configs') end)");
            Assert.True(TestWorld.RunUntil(() => Log(lua).Contains("configs")));
        }

        [Fact]
        public void LuaLoadsPlaysAndStagesThroughHelper()
        {
            TestWorld.Reset();
            HttpListener http;
            string root = Serve(MakeGame(), out http);
            using (http)
            using (LuaState lua = StartLua())
            {
                LoadConfigs(lua, root);

                lua.DoString(@"add('cache ' .. tostring(Helper.MusicHasLocalCache(1)))
                    add('load ' .. tostring(Helper.MusicLoad(1, function(p) add('p' .. p) end, function() add('loaded') end)))
                    add('loading ' .. tostring(Helper.MusicIsLoading(1)))
                    add('unknown ' .. tostring(Helper.MusicLoad(9, function() end, function() end)))");
                Assert.True(TestWorld.RunUntil(() => Log(lua).Contains("loaded")));
                lua.DoString("add('cache ' .. tostring(Helper.MusicHasLocalCache(1)) .. ' loading ' .. tostring(Helper.MusicIsLoading(1)))");
                // The progress callback reports 0.0 inside MusicLoad before it returns true, and
                // the load is then in progress. Id 9 has no music info and returns false. Progress
                // 1.0 comes just before the completion callback, after which the clip is cached
                // and no longer loading.
                Assert.Equal("configs;cache false;p0.0;load true;loading true;unknown false;p1.0;loaded;cache true loading false;", Log(lua));

                lua.DoString(@"log = ''
                    id = Helper.MusicAddListener(function(t, time, rank, s) add('onset ' .. t .. ' ' .. rank) end,
                        function(i, time, bpm) add('beat ' .. i) end)
                    Helper.MusicSetOnsetConfig()
                    Helper.MusicPlay(1)");
                // Over 0.8 s the listener sees beat 0 at 0.1 s, the rank-4 Low onset at 0.2 s and
                // beat 1 at 0.6 s; the Mid onset at 0.3 s fails the argument-less onset config.
                FrameRunner.Run(0.8f);
                Assert.Equal("beat 0;onset Low 4;beat 1;", Log(lua));

                lua.DoString("Helper.MusicPause(true) Helper.MusicSetPitch(1.5, 0.2) Helper.MusicStop(function() add('stopped') end, false, 0.1)");
                // Even after MusicPause, the stop callback must fire within 2 s.
                Assert.True(TestWorld.RunUntil(() => Log(lua).Contains("stopped"), 2f));
                lua.DoString("log = '' Helper.MusicRemoveListener(id) Helper.MusicPlayDefault(0)");
                FrameRunner.Run(0.8f);
                Assert.Equal("", Log(lua));

                // LoadStage calls back before the next statement runs, and characterTrans is the
                // Character child until DestroyStage sets it to nil.
                lua.DoString(@"Helper.LoadStage('Bundles', 1, 'Stage1', 'stage1.bundle', function() add('stage') end)
                    add(tostring(Helper.characterTrans))
                    Helper.DestroyStage()
                    add(tostring(Helper.characterTrans))");
                Assert.Equal("stage;Character (UnityEngine.Transform);nil;", Log(lua));

                lua.DoString("log = '' player = {} function player:OnTouch(phase, x, y) add(phase .. ' ' .. x) end Helper.PlayerAttachLua(player)");
                // Each step touches at x equal to its index, and only steps 2 and 3 reach
                // player:OnTouch. Steps 1 and 3 both turn EasyTouch off and differ only in the
                // false passed as EnablePlayerTouch's second argument.
                string[] steps = { "", "Helper.EnablePlayerTouch(true) Helper.EnableEasyTouch(false)", "Helper.EnableEasyTouch(true)", "Helper.EnablePlayerTouch(true, false) Helper.EnableEasyTouch(false)", "Helper.PlayerDeattachLua()" };
                for (int i = 0; i < steps.Length; i++)
                {
                    lua.DoString(steps[i]);
                    FrameRunner.Touch(0, new Vector2(i, 1), TouchPhase.Began);
                    // One frame delivers the queued touch before the next step changes the
                    // settings.
                    FrameRunner.Step();
                }
                Assert.Equal("Began 2.0;Began 3.0;", Log(lua));

                lua.DoString("Helper.GamePause()");
                Assert.Equal(0f, Time.timeScale);
                lua.DoString("Helper.GameResume() Helper.Unload()");
                Assert.Equal(1f, Time.timeScale);
                // With no argument MusicPlay matches no overload; pcall catches the error, and its
                // message goes into the log.
                lua.DoString("ok, err = pcall(Helper.MusicPlay) add(err)");
                Assert.Contains("invalid arguments to method: BraveRix.Electric.Helper.MusicPlay", Log(lua));
            }
        }

        [Fact]
        public void OnsetFilterPassesRankOrStrengthRange()
        {
            TestWorld.Reset();
            // With config 3, 5, 20 an onset passes if its rank is at least 3 or its strength lies
            // from 5 to 20, both ends included. So 0.1 (rank 3), 0.2 (strength 5) and 0.3
            // (strength 20) pass. 0.4 (rank 2, strength 4.9) and 0.5 (strength 20.5) do not.
            Helper.MusicSetOnsetConfig(3, 5, 20);
            RhythmTool tool = UnityEngine.Object.FindObjectOfType<RhythmTool>();
            // The rhythm is preloaded under song, the same name as the clip given to Init.
            tool.PreLoadRthm("song", Encoding.UTF8.GetBytes("onset 0.1 Low 3 1\nonset 0.2 Low 1 5\nonset 0.3 Low 1 20\nonset 0.4 Low 2 4.9\nonset 0.5 Low 1 20.5\n"));
            List<float> passed = new List<float>();
            MusicController.OnSetHandle += (type, onset) => passed.Add(onset.time);
            MusicController.Init(null, AudioClip.Create("song", 8000, 1, 8000, false), true, false);
            FrameRunner.Run(1f);
            Assert.Equal(new[] { 0.1f, 0.2f, 0.3f }, passed);

            passed.Clear();
            // Config 4, 4.5, 4.95 passes only 0.4: no onset has rank 4 or more, and 4.9 is the
            // only strength in range; Play(0) starts over.
            Helper.MusicSetOnsetConfig(4, 4.5f, 4.95f);
            MusicController.Play(0);
            FrameRunner.Run(1f);
            Assert.Equal(new[] { 0.4f }, passed);
        }

        [Fact]
        public void OnlyTheNewestQueuedLoadCompletes()
        {
            TestWorld.Reset();
            HttpListener http;
            string root = Serve(MakeGame(), out http);
            using (http)
            using (LuaState lua = StartLua())
            {
                LoadConfigs(lua, root);
                // Each MusicLoad replaces the one queued before it. After the loop stage 1 is no
                // longer loading while stage 3 is, and only stage 3 completes. The extra half
                // second gives any late callback time to appear.
                lua.DoString(@"log = ''
                    for id = 1, 3 do Helper.MusicLoad(id, function() end, function() add('loaded ' .. id) end) end
                    add(tostring(Helper.MusicIsLoading(1)) .. ' ' .. tostring(Helper.MusicIsLoading(3)))");
                Assert.True(TestWorld.RunUntil(() => !MusicController.IsLoadingAudioClip(), 5f));
                FrameRunner.Run(0.5f);
                Assert.Equal("false true;loaded 3;", Log(lua));
            }
        }

        [Fact]
        public void SameNamedFilesInOtherFoldersAreCachedApart()
        {
            TestWorld.Reset();
            string game = MakeGame();
            // A second config root whose stage 1 music has the same file names in another folder, with one beat.
            Directory.CreateDirectory(Path.Combine(game, "Other", "Configs"));
            Directory.CreateDirectory(Path.Combine(game, "Other", "Music"));
            File.WriteAllText(Path.Combine(game, "Other", "Configs", Helper.MusicInfoFile), "{\"musics\":[{\"stageId\":1,\"audioUrl\":\"../Music/s1.wav\",\"rhythmUrl\":\"../Music/s1.txt\"}]}");
            File.WriteAllBytes(Path.Combine(game, "Other", "Music", "s1.wav"), TestWorld.Wav(8000));
            File.WriteAllText(Path.Combine(game, "Other", "Music", "s1.txt"), "beat 0.1 120\n");
            HttpListener http;
            string root = Serve(game, out http);
            using (http)
            using (LuaState lua = StartLua())
            {
                LoadConfigs(lua, root);
                lua.DoString("Helper.MusicLoad(1, function() end, function() add('loaded') end)");
                Assert.True(TestWorld.RunUntil(() => Log(lua).Contains("loaded")));
                lua.DoString("log = ''");
                // Under the Other root, stage 1 is not cached though its files share names, and
                // the one-beat rhythm plays, so the cache keeps the two folders apart.
                LoadConfigs(lua, root + "Other/");
                lua.DoString(@"log = ''
                    add('cache ' .. tostring(Helper.MusicHasLocalCache(1)))
                    Helper.MusicLoad(1, function() end, function() add('loaded') end)");
                Assert.True(TestWorld.RunUntil(() => Log(lua).Contains("loaded")));
                lua.DoString("Helper.MusicAddListener(function() end, function(i) add('beat ' .. i) end) Helper.MusicPlay(1)");
                FrameRunner.Run(0.8f);
                Assert.Equal("cache false;loaded;beat 0;", Log(lua));
            }
        }
    }
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Tests
{
    [CollectionDefinition("Engine", DisableParallelization = true)]
    public class EngineCollection { }

    /// <summary>
    /// Builds a fresh world for each test: engine, phone, app statics, folders, servers.
    /// </summary>
    public static class TestWorld
    {
        public static string DataRoot;
        static Servers.ServerHost server;

        /// <summary>
        /// keepData keeps the persistent-data folder, as a restart of the app on the same phone does.
        /// </summary>
        public static void Reset(bool keepData = false)
        {
            FrameRunner.Reset();
            AndroidPhone.Reset();
            GoogleMobileAds.Api.MobileAds.Reset();
            ResetStatics(typeof(MStartManager).Assembly);
            GameCenterSDK.MGlobalDefine.getInstance().MGameData = new GameCenterSDK.MGlobalData();
            if (!keepData || DataRoot == null)
            {
                DataRoot = Path.Combine(Path.GetTempPath(), "apptests", Guid.NewGuid().ToString("N"));
            }
            Directory.CreateDirectory(DataRoot);
            FrameRunner.ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
            FrameRunner.StreamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
            FrameRunner.PersistentDataPath = DataRoot;
            LuaConst.luaResDir = DataRoot;
        }

        static readonly Dictionary<FieldInfo, object> initial = new Dictionary<FieldInfo, object>();

        /// <summary>
        /// Puts every static field of the app back to its first value (collections emptied), and
        /// clears the singletons of MBaseSingleton and MSingletonBehaviour.
        /// </summary>
        static void ResetStatics(Assembly asm)
        {
            foreach (Type t in asm.GetTypes())
            {
                if (t.ContainsGenericParameters) continue;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsLiteral) continue;
                    object value = f.GetValue(null);
                    if (f.IsInitOnly)
                    {
                        if (value is IDictionary) ((IDictionary)value).Clear();
                        else if (value is IList && !(value is Array)) ((IList)value).Clear();
                        continue;
                    }
                    if (!initial.ContainsKey(f)) initial[f] = value;
                    value = initial[f];
                    if (value is IDictionary || (value is IList && !(value is Array))) value = Activator.CreateInstance(value.GetType());
                    f.SetValue(null, value);
                }
                if (t.IsClass && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
                {
                    ClearSingleton(typeof(GameCenterSDK.MBaseSingleton<>).MakeGenericType(t), "_instance");
                }
                if (typeof(Component).IsAssignableFrom(t))
                {
                    ClearSingleton(typeof(MSingletonBehaviour<>).MakeGenericType(t), "mInstance");
                }
            }
        }

        static void ClearSingleton(Type t, string name)
        {
            t.GetField(name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).SetValue(null, null);
        }

        /// <summary>
        /// Starts the servers stand-in on a free port and points the app's profile URL at it.
        /// </summary>
        public static Servers.ServerHost StartServers()
        {
            if (server != null) server.Stop();
            int port = FreePort();
            server = new Servers.ServerHost(port);
            server.Start();
            MInterfaceCommon.ProfileURL = "http://127.0.0.1:" + port + "/fishhall/lightgame/n1/webserver.json";
            return server;
        }

        public static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>
        /// Mono 8-bit 8 kHz silence.
        /// </summary>
        public static byte[] Wav(int samples)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            w.Write("RIFF".ToCharArray()); w.Write(36 + samples); w.Write("WAVEfmt ".ToCharArray());
            w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(8000); w.Write(8000); w.Write((short)1); w.Write((short)8);
            w.Write("data".ToCharArray()); w.Write(samples); w.Write(Enumerable.Repeat((byte)128, samples).ToArray());
            return ms.ToArray();
        }

        /// <summary>
        /// The start scene as the host builds it: MStartManager on a root with its three children.
        /// </summary>
        public static GameObject BuildScene()
        {
            GameObject root = new GameObject("UI Root");
            foreach (string child in new[] { "MainWindow", "MainBackdrop", "MainLogo" })
            {
                new GameObject(child).transform.SetParent(root.transform);
            }
            root.AddComponent<MStartManager>();
            return root;
        }

        /// <summary>
        /// The whole start scene up to the login window: the phone's callback path is then alive.
        /// </summary>
        public static Servers.ServerHost StartToLogin()
        {
            Reset();
            Servers.ServerHost host = StartServers();
            BuildScene();
            Assert.True(RunUntil(() => MGlobalController.CurrentState == GameStates.STATE_LOGINWINDOW));
            return host;
        }

        /// <summary>
        /// The answer of a call with a callback, after frames run until it comes.
        /// </summary>
        public static string Answer(Action<Action<string>> call)
        {
            string got = "none";
            call(e => got = e);
            Assert.True(RunUntil(() => got != "none"));
            return got;
        }

        public static Tuple<string, T> Answer<T>(Action<Action<string, T>> call)
        {
            Tuple<string, T> got = null;
            call((e, d) => got = Tuple.Create(e, d));
            Assert.True(RunUntil(() => got != null));
            return got;
        }

        public static bool RunUntil(Func<bool> cond, float seconds = 20f)
        {
            return FrameRunner.RunUntil(cond, seconds);
        }

        /// <summary>
        /// The active GameObject of that name, searched like the host's click command.
        /// </summary>
        public static GameObject Find(string name)
        {
            return FrameRunner.RootObjects.Select(r => FindIn(r, name)).FirstOrDefault(g => g != null);
        }

        static GameObject FindIn(GameObject go, string name)
        {
            if (!go.activeInHierarchy) return null;
            if (go.name == name) return go;
            for (int i = 0; i < go.transform.childCount; i++)
            {
                GameObject found = FindIn(go.transform.GetChild(i).gameObject, name);
                if (found != null) return found;
            }
            return null;
        }

        public static void Click(string name)
        {
            Find(name).SendMessage("OnClick");
            FrameRunner.Step();
        }
    }
}

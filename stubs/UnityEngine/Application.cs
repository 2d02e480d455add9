// Stand-in for Unity's engine: Application (folders from FrameRunner, platform, quit) and RuntimePlatform.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
	}
	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public static class Application
	{

		public static string persistentDataPath { get { return FrameRunner.PersistentDataPathOrDefault(); } }
		public static string streamingAssetsPath { get { return FrameRunner.StreamingAssetsPath ?? Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
		public static string temporaryCachePath { get { string p = Path.Combine(Path.GetTempPath(), "unity-cache"); Directory.CreateDirectory(p); return p; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static int targetFrameRate { get; set; } = -1;
		public static string version { get; set; } = "1.0";
		public static string identifier { get; set; } = "com.example.app";

		public static void Quit()
		{
			Messages.Broadcast("OnApplicationQuit");
			FrameRunner.s_QuitRequested = true;
		}

		internal static void Reset() { targetFrameRate = -1; }
	}
}

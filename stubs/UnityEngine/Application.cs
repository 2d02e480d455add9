// Stand-in for Unity's engine: Application (folders from FrameRunner, frame rate, quit) and LogType.
using System;
using System.IO;

namespace UnityEngine
{
	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public static class Application
	{

		public static string persistentDataPath { get { return FrameRunner.PersistentDataPathOrDefault(); } }
		public static string streamingAssetsPath { get { return FrameRunner.StreamingAssetsPath ?? Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
		public static int targetFrameRate { get; set; } = -1;

		/// <summary>
		/// Unlike Unity, where the player closes, nothing exits here: OnApplicationQuit goes out at
		/// once and the host must read FrameRunner.QuitRequested.
		/// </summary>
		public static void Quit()
		{
			Messages.Broadcast("OnApplicationQuit");
			FrameRunner.s_QuitRequested = true;
		}

		internal static void Reset() { targetFrameRate = -1; }
	}
}

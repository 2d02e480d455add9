// The host's part of the example: builds the start scene, runs frames in real time, turns typed
// lines into the user's input and prints the screen.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using LuaInterface;
using UnityEngine;

public static class Program
{
	static readonly ConcurrentQueue<string> mLines = new ConcurrentQueue<string>();
	static volatile bool mInputClosed = false;

	public static int Main(string[] args)
	{
		// Resources and StreamingAssets sit next to the executable; persistent data goes to the
		// PERSISTENT_DATA variable when set, else to a PersistentData folder there. The folder is
		// created and Lua reads its resources from the same place.
		string baseDir = AppContext.BaseDirectory;
		FrameRunner.ResourcesPath = Path.Combine(baseDir, "Resources");
		FrameRunner.StreamingAssetsPath = Path.Combine(baseDir, "StreamingAssets");
		FrameRunner.PersistentDataPath = Environment.GetEnvironmentVariable("PERSISTENT_DATA") ?? Path.Combine(baseDir, "PersistentData");
		Directory.CreateDirectory(FrameRunner.PersistentDataPath);
		LuaConst.luaResDir = FrameRunner.PersistentDataPath;
		// Phone settings for a run: PHONE_<AndroidPhone field>=value, e.g. PHONE_IsRoot=true.
		foreach (System.Collections.DictionaryEntry variable in Environment.GetEnvironmentVariables())
		{
			string name = (string)variable.Key;
			// Substring(6) drops the "PHONE_" prefix, so PHONE_IsRoot looks up the field IsRoot.
			// Variables with no matching field are skipped.
			System.Reflection.FieldInfo field = name.StartsWith("PHONE_") ? typeof(AndroidPhone).GetField(name.Substring(6)) : null;
			// SetValue with a null target needs a static field. The invariant culture makes a text
			// like "0.5" parse the same on any machine; a value that does not convert throws out
			// of Main.
			if (field != null) field.SetValue(null, Convert.ChangeType(variable.Value, field.FieldType, System.Globalization.CultureInfo.InvariantCulture));
		}

		// The script and calls modes run after the phone settings are applied and before any scene
		// exists, and their result becomes the exit code.
		if (args.Length >= 2 && args[0] == "lua")
		{
			return RunLua(args[1]);
		}
		if (args.Length >= 2 && args[0] == "calls")
		{
			return Calls.Run(args);
		}

		// The port comes from the first argument, then SERVERS_PORT, then 18080.
		StartScene(args.Length > 0 ? args[0] : (Environment.GetEnvironmentVariable("SERVERS_PORT") ?? "18080"));

		// Console.ReadLine blocks, so a background thread reads lines into the concurrent queue. A
		// background thread does not keep the process alive after Main returns.
		Thread reader = new Thread(() =>
		{
			string line;
			while ((line = Console.ReadLine()) != null) mLines.Enqueue(line);
			mInputClosed = true;
		});
		reader.IsBackground = true;
		reader.Start();

		Stopwatch clock = Stopwatch.StartNew();
		double last = 0, waitUntil = 0;
		while (!FrameRunner.QuitRequested)
		{
			double now = clock.Elapsed.TotalSeconds;
			// Each frame is stepped with the real time since the previous one, not the fixed sleep
			// length.
			FrameRunner.Step((float)(now - last));
			last = now;
			// At most one command runs per frame, and only once waitUntil has passed. For example,
			// "wait 2" read at 5.0 s holds the next command until 7.0 s while frames keep running.
			if (now >= waitUntil)
			{
				string line;
				if (mLines.TryDequeue(out line))
				{
					waitUntil = now + Command(line.Trim());
				}
				else if (mInputClosed)
				{
					// Quitting on end of input happens only when the queue is empty, so lines
					// already queued run first.
					Application.Quit();
				}
			}
			Thread.Sleep(TimeSpan.FromSeconds(FrameRunner.DefaultDeltaTime));
		}
		return 0;
	}

	/// <summary>
	/// The start scene: MStartManager on a root with its three children, the profile URL on the servers stand-in at port.
	/// </summary>
	internal static void StartScene(string port)
	{
		MInterfaceCommon.ProfileURL = "http://127.0.0.1:" + port + "/fishhall/lightgame/n1/webserver.json";
		GameObject root = new GameObject("UI Root");
		foreach (string child in new[] { "MainWindow", "MainBackdrop", "MainLogo" })
		{
			new GameObject(child).transform.SetParent(root.transform);
		}
		root.AddComponent<MStartManager>();
	}

	/// <summary>
	/// Runs one typed command; returns the seconds to wait before the next one.
	/// </summary>
	static double Command(string line)
	{
		// The limit of 3 keeps the rest of the line whole. "type Name hello world" gives the parts
		// type, Name and "hello world".
		string[] parts = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		if (parts.Length == 0) return 0;
		// The object is looked up for any command with a second word, including wait.
		GameObject go = parts.Length > 1 ? FindActive(parts[1]) : null;
		switch (parts[0])
		{
			case "click":
				if (go == null) { Console.WriteLine("no active object " + parts[1]); break; }
				go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
				break;
			case "type":
				UIInput input = go != null ? go.GetComponent<UIInput>() : null;
				if (input == null) { Console.WriteLine("no active input " + (parts.Length > 1 ? parts[1] : "")); break; }
				input.value = parts.Length > 2 ? parts[2] : string.Empty;
				break;
			case "key":
				KeyCode key;
				if (parts.Length > 1 && Enum.TryParse(parts[1], true, out key)) FrameRunner.KeyDown(key);
				else Console.WriteLine("unknown key");
				break;
			case "wait":
				// With no number, wait lasts 1 second.
				return parts.Length > 1 ? double.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture) : 1;
			case "screen":
				StringBuilder sb = new StringBuilder("--- screen ---\n");
				foreach (GameObject rootObject in FrameRunner.RootObjects) Print(rootObject, 0, sb);
				Console.Write(sb.ToString());
				break;
			case "quit":
				Application.Quit();
				break;
			default:
				Console.WriteLine("commands: click NAME | type NAME TEXT | key NAME | screen | wait SECONDS | quit");
				break;
		}
		return 0;
	}

	/// <summary>
	/// The search is depth-first in root order and returns the first active match.
	/// </summary>
	internal static GameObject FindActive(string name)
	{
		foreach (GameObject rootObject in FrameRunner.RootObjects)
		{
			GameObject found = FindIn(rootObject, name);
			if (found != null) return found;
		}
		return null;
	}

	static GameObject FindIn(GameObject go, string name)
	{
		// An inactive object hides its whole subtree from the search.
		if (!go.activeInHierarchy) return null;
		if (go.name == name) return go;
		for (int i = 0; i < go.transform.childCount; i++)
		{
			GameObject found = FindIn(go.transform.GetChild(i).gameObject, name);
			if (found != null) return found;
		}
		return null;
	}

	static void Print(GameObject go, int depth, StringBuilder sb)
	{
		// Hidden or inactive objects are left out together with all their children.
		if (!go.activeInHierarchy || go.hideFlags != HideFlags.None) return;
		// Each level of depth indents by two spaces.
		sb.Append(' ', depth * 2).Append(go.name);
		UILabel label = go.GetComponent<UILabel>();
		if (label != null) sb.Append(" \"").Append(label.text).Append('"');
		UIInput input = go.GetComponent<UIInput>();
		if (input != null) sb.Append(" [").Append(input.value).Append(']');
		UIToggle toggle = go.GetComponent<UIToggle>();
		if (toggle != null) sb.Append(toggle.value ? " (on)" : " (off)");
		sb.Append('\n');
		for (int i = 0; i < go.transform.childCount; i++) Print(go.transform.GetChild(i).gameObject, depth + 1, sb);
	}

	/// <summary>
	/// Runs a Lua file with the game wraps registered and the Electric audio manager as `am`,
	/// runs two seconds of frames, calls its global after() if there is one, then two more and
	/// finish(). The global touch(finger, x, y, phase) is the user's touch for one frame.
	/// </summary>
	static int RunLua(string file)
	{
		LuaState lua = new LuaState();
		lua.Start();
		// The wraps and the Host library are registered before the script runs, so it can use them
		// at load time.
		LuaFramework_AudioManagerWrap.Register(lua);
		BraveRix_Electric_HelperWrap.Register(lua);
		lua.BeginStaticLibs("Host");
		lua.RegFunction("touch", Touch);
		lua.EndStaticLibs();
		lua["am"] = LuaFramework.LuaHelper.GetAudioManager("Electric");
		try
		{
			// This alias lets scripts call touch(...) without the Host prefix.
			lua.DoString("touch = Host.touch");
			lua.DoFile(Path.GetFullPath(file));
			RunFrames(2);
			lua.DoString("if after then after() end");
			RunFrames(2);
			lua.DoString("if finish then finish() end");
		}
		catch (Exception ex)
		{
			Console.WriteLine("Lua error: " + ex.Message);
			return 1;
		}
		return 0;
	}

	static void RunFrames(double seconds)
	{
		RunUntil(() => false, seconds);
	}

	/// <summary>
	/// Runs frames in real time until cond holds (true) or the seconds run out (false).
	/// </summary>
	internal static bool RunUntil(Func<bool> cond, double seconds)
	{
		Stopwatch clock = Stopwatch.StartNew();
		double last = 0;
		// The condition is checked before each frame, so a condition that already holds returns
		// true without stepping. The time limit is checked before each sleep.
		while (!cond())
		{
			if (clock.Elapsed.TotalSeconds >= seconds) return false;
			Thread.Sleep(TimeSpan.FromSeconds(FrameRunner.DefaultDeltaTime));
			double now = clock.Elapsed.TotalSeconds;
			FrameRunner.Step((float)(now - last));
			last = now;
		}
		return true;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Touch(IntPtr L)
	{
		try
		{
			// Lua arguments are 1 finger, 2 x, 3 y and 4 the phase name. Enum.Parse is
			// case-sensitive, so the phase must be written like "Began".
			Vector2 position = new Vector2((float)LuaDLL.luaL_checknumber(L, 2), (float)LuaDLL.luaL_checknumber(L, 3));
			FrameRunner.Touch((int)LuaDLL.luaL_checknumber(L, 1), position, (TouchPhase)Enum.Parse(typeof(TouchPhase), ToLua.CheckString(L, 4)));
			// One step runs straight away, so the touch lasts for a single frame.
			FrameRunner.Step();
			return 0;
		}
		catch (Exception ex)
		{
			// The exception is turned into a Lua error rather than being thrown across the native
			// call.
			return LuaDLL.toluaL_exception(L, ex);
		}
	}
}

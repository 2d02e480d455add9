/*
 * Exposes LuaFramework.AudioManager to Lua scripts through ToLua: Register builds a Lua class
 * table whose entries point at the static callbacks below. Each callback reads its arguments from
 * the Lua stack, converts them to C# values and calls the matching AudioManager member. It then
 * pushes any result back and returns how many values it pushed. Some callbacks reach static
 * AudioManager members and take no instance. The rest expect the instance at stack index 1, as a
 * Lua colon call supplies it. Every C# exception is caught and turned into a Lua error instead of
 * crossing the native boundary.
 */
using System;
using LuaInterface;

/// <summary>
/// Holds no state; all bridging goes through the Lua stack passed to each callback, so the
/// callbacks can serve any LuaState that registered them.
/// </summary>
public class LuaFramework_AudioManagerWrap
{
	public LuaFramework_AudioManagerWrap()
	{
	}

	/// <summary>
	/// Must run before scripts touch the class, since scripts can only look up the names that are
	/// added here.
	/// </summary>
	public static void Register(LuaState L)
	{
		// Opens the class with MonoBehaviour as its base type; every RegFunction call must sit
		// between this and EndClass or it lands in the wrong table.
		L.BeginClass(typeof(LuaFramework.AudioManager), typeof(UnityEngine.MonoBehaviour), null);
		L.RegFunction("MusicOnOff", MusicOnOff);
		L.RegFunction("SoundOnOff", SoundOnOff);
		L.RegFunction("SetAudioLoadingMode", SetAudioLoadingMode);
		L.RegFunction("GetMusicSwitchState", GetMusicSwitchState);
		L.RegFunction("SetMusicSwitchState", SetMusicSwitchState);
		L.RegFunction("GetSoundSwitchState", GetSoundSwitchState);
		L.RegFunction("SetSoundSwitchState", SetSoundSwitchState);
		L.RegFunction("GetMusicVolume", GetMusicVolume);
		L.RegFunction("SetMusicVolume", SetMusicVolume);
		L.RegFunction("GetSoundVolume", GetSoundVolume);
		L.RegFunction("SetSoundVolume", SetSoundVolume);
		L.RegFunction("Initialize", Initialize);
		L.RegFunction("GetMusicID", GetMusicID);
		L.RegFunction("PlayMusic", PlayMusic);
		L.RegFunction("PlaySound", PlaySound);
		L.RegFunction("FadeOut", FadeOut);
		L.RegFunction("FadeIn", FadeIn);
		L.RegFunction("Pause", Pause);
		L.RegFunction("PauseAll", PauseAll);
		L.RegFunction("UnPause", UnPause);
		L.RegFunction("UnPauseAll", UnPauseAll);
		L.RegFunction("Stop", Stop);
		L.RegFunction("StopByPrefix", StopByPrefix);
		L.RegFunction("StopAll", StopAll);
		// Maps Lua's == on two wrapped managers to op_Equality instead of comparing userdata
		// identity.
		L.RegFunction("__eq", op_Equality);
		L.RegFunction("__tostring", ToLua.op_ToString);
		L.EndClass();
	}

	/// <summary>
	/// Calls a static member, so the Lua call takes exactly one argument and no instance; a colon
	/// call would pass two and fail the count check.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int MusicOnOff(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			// The Lua number is truncated toward zero by the int cast, so 1.7 becomes 1 and -0.5
			// becomes 0.
			int onOff = (int) LuaDLL.luaL_checknumber(L, 1);
			LuaFramework.AudioManager.MusicOnOff(onOff);
			// Returning 0 tells Lua the call yields no values.
			return 0;
		}
		catch (Exception ex)
		{
			// Converts the exception into a Lua error so the script sees a normal runtime error at
			// the call site.
			return LuaDLL.toluaL_exception(L, ex);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SoundOnOff(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			// Same truncation as MusicOnOff: a value of 0.9 reaches SoundOnOff as 0.
			int onOff = (int) LuaDLL.luaL_checknumber(L, 1);
			LuaFramework.AudioManager.SoundOnOff(onOff);
			return 0;
		}
		catch (Exception ex)
		{
			return LuaDLL.toluaL_exception(L, ex);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetAudioLoadingMode(IntPtr L)
	{
		try
		{
			// Two slots because index 1 is the instance from a colon call, for example
			// mgr:SetAudioLoadingMode(true).
			ToLua.CheckArgsCount(L, 2);
			LuaFramework.AudioManager audioManager = (LuaFramework.AudioManager) ToLua.CheckObject<LuaFramework.AudioManager>(L, 1);
			// Raises a Lua error if index 2 is not a boolean, which ends up in the catch below.
			bool loadFromZip = LuaDLL.luaL_checkboolean(L, 2);
			audioManager.SetAudioLoadingMode(loadFromZip);
			return 0;
		}
		catch (Exception ex)
		{
			return LuaDLL.toluaL_exception(L, ex);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetMusicSwitchState(IntPtr L)
	{
		try
		{
			// Requires an empty stack, so the function must be called with a dot;
			// mgr:GetMusicSwitchState() passes the instance and fails here.
			ToLua.CheckArgsCount(L, 0);
			bool state = LuaFramework.AudioManager.GetMusicSwitchState();
			LuaDLL.lua_pushboolean(L, state);
			// One pushed value, so Lua receives the boolean as the call's single result.
			return 1;
		}
		catch (Exception ex)
		{
			return LuaDLL.toluaL_exception(L, ex);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetMusicSwitchState(IntPtr L)
	{
		try
		{
			// Static setter: the only stack slot is the new state, with no instance before it.
			ToLua.CheckArgsCount(L, 1);
			bool state = LuaDLL.luaL_checkboolean(L, 1);
			LuaFramework.AudioManager.SetMusicSwitchState(state);
			return 0;
		}
		catch (Exception ex)
		{
			return LuaDLL.toluaL_exception(L, ex);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetSoundSwitchState(IntPtr L)
	{
		try
		{
			// As with the music getter, a colon call adds one slot and is rejected by this count
			// check.
			ToLua.CheckArgsCount(L, 0);
			bool state = LuaFramework.AudioManager.GetSoundSwitchState();
			LuaDLL.lua_pushboolean(L, state);
			return 1;
		}
		catch (Exception ex)
		{
			return LuaDLL.toluaL_exception(L, ex);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetSoundSwitchState(IntPtr L)
	{
		try
		{
			// Requires exactly one boolean, so a nil or number in slot 1 raises instead of
			// silently switching sound.
			ToLua.CheckArgsCount(L, 1);
			bool state = LuaDLL.luaL_checkboolean(L, 1);
			LuaFramework.AudioManager.SetSoundSwitchState(state);
			return 0;
		}
		catch (Exception ex)
		{
			return LuaDLL.toluaL_exception(L, ex);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetMusicVolume(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			float volume = LuaFramework.AudioManager.GetMusicVolume();
			// The float is widened to a Lua number, so a stored 0.3f comes back as roughly
			// 0.30000001 rather than exactly 0.3.
			LuaDLL.lua_pushnumber(L, volume);
			return 1;
		}
		catch (Exception ex)
		{
			return LuaDLL.toluaL_exception(L, ex);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetMusicVolume(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			// The Lua double is narrowed to float, losing precision beyond about seven significant
			// digits.
			float volume = (float) LuaDLL.luaL_checknumber(L, 1);
			LuaFramework.AudioManager.SetMusicVolume(volume);
			return 0;
		}
		catch (Exception ex)
		{
			return LuaDLL.toluaL_exception(L, ex);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetSoundVolume(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			// Static call like the music getter; the float result is widened to a Lua number on
			// the push.
			float volume = LuaFramework.AudioManager.GetSoundVolume();
			LuaDLL.lua_pushnumber(L, volume);
			return 1;
		}
		catch (Exception ex)
		{
			return LuaDLL.toluaL_exception(L, ex);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetSoundVolume(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			// Narrowed to float as in SetMusicVolume; no range check is made here, so any number
			// is forwarded as is.
			float volume = (float) LuaDLL.luaL_checknumber(L, 1);
			LuaFramework.AudioManager.SetSoundVolume(volume);
			return 0;
		}
		catch (Exception ex)
		{
			return LuaDLL.toluaL_exception(L, ex);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Initialize(IntPtr L)
	{
		try
		{
			// Instance plus a ResourceManager; CheckObject raises if either slot holds a different
			// type, so a swapped order fails instead of passing the wrong object.
			ToLua.CheckArgsCount(L, 2);
			LuaFramework.AudioManager audioManager = (LuaFramework.AudioManager) ToLua.CheckObject<LuaFramework.AudioManager>(L, 1);
			LuaFramework.ResourceManager resourceManager = (LuaFramework.ResourceManager) ToLua.CheckObject<LuaFramework.ResourceManager>(L, 2);
			audioManager.Initialize(resourceManager);
			return 0;
		}
		catch (Exception ex)
		{
			return LuaDLL.toluaL_exception(L, ex);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetMusicID(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			LuaFramework.AudioManager audioManager = (LuaFramework.AudioManager) ToLua.CheckObject<LuaFramework.AudioManager>(L, 1);
			// The ID is pushed as a Lua integer, the same form that the ID arguments of FadeOut,
			// Pause and Stop accept.
			int musicID = audioManager.GetMusicID();
			LuaDLL.lua_pushinteger(L, musicID);
			return 1;
		}
		catch (Exception ex)
		{
			return LuaDLL.toluaL_exception(L, ex);
		}
	}

	/// <summary>
	/// Picks a PlayMusic overload from the stack size, which counts the instance. For example,
	/// mgr:PlayMusic("a") gives 2 and mgr:PlayMusic("z","a",true) gives 4. Counts 3 are split by
	/// the type of the third value, and any other count falls through to the error.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int PlayMusic(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);
			if (count == 2)
			{
				LuaFramework.AudioManager audioManager = (LuaFramework.AudioManager) ToLua.CheckObject<LuaFramework.AudioManager>(L, 1);
				string fileName = ToLua.CheckString(L, 2);
				int audioID = audioManager.PlayMusic(fileName);
				LuaDLL.lua_pushinteger(L, audioID);
				return 1;
			}
			// The string test runs before the boolean test. With mgr:PlayMusic("z","a") slot 3 is
			// a string, so this zip-and-file overload handles it.
			if (count == 3 && TypeChecker.CheckTypes<string>(L, 3))
			{
				LuaFramework.AudioManager audioManager = (LuaFramework.AudioManager) ToLua.CheckObject<LuaFramework.AudioManager>(L, 1);
				string zipName = ToLua.CheckString(L, 2);
				// ToString rather than CheckString, because the type of slot 3 was already tested
				// in the branch condition.
				string fileName = ToLua.ToString(L, 3);
				int audioID = audioManager.PlayMusic(zipName, fileName);
				LuaDLL.lua_pushinteger(L, audioID);
				return 1;
			}
			// Selected for mgr:PlayMusic("a", true): the looping flag takes slot 3 and no zip name
			// is given.
			if (count == 3 && TypeChecker.CheckTypes<bool>(L, 3))
			{
				LuaFramework.AudioManager audioManager = (LuaFramework.AudioManager) ToLua.CheckObject<LuaFramework.AudioManager>(L, 1);
				string fileName = ToLua.CheckString(L, 2);
				bool loop = LuaDLL.lua_toboolean(L, 3);
				int audioID = audioManager.PlayMusic(fileName, loop);
				LuaDLL.lua_pushinteger(L, audioID);
				return 1;
			}
			if (count == 4)
			{
				LuaFramework.AudioManager audioManager = (LuaFramework.AudioManager) ToLua.CheckObject<LuaFramework.AudioManager>(L, 1);
				string zipName = ToLua.CheckString(L, 2);
				string fileName = ToLua.CheckString(L, 3);
				bool loop = LuaDLL.luaL_checkboolean(L, 4);
				int audioID = audioManager.PlayMusic(zipName, fileName, loop);
				LuaDLL.lua_pushinteger(L, audioID);
				return 1;
			}
			// Six slots mean file, position, min distance, max distance and loop with no zip name;
			// the seven-slot branch below adds the zip name in front.
			if (count == 6)
			{
				LuaFramework.AudioManager audioManager = (LuaFramework.AudioManager) ToLua.CheckObject<LuaFramework.AudioManager>(L, 1);
				string fileName = ToLua.CheckString(L, 2);
				UnityEngine.Vector3 position = ToLua.ToVector3(L, 3);
				float minDistance = (float) LuaDLL.luaL_checknumber(L, 4);
				float maxDistance = (float) LuaDLL.luaL_checknumber(L, 5);
				bool loop = LuaDLL.luaL_checkboolean(L, 6);
				int audioID = audioManager.PlayMusic(fileName, position, minDistance, maxDistance, loop);
				LuaDLL.lua_pushinteger(L, audioID);
				return 1;
			}
			if (count == 7)
			{
				LuaFramework.AudioManager audioManager = (LuaFramework.AudioManager) ToLua.CheckObject<LuaFramework.AudioManager>(L, 1);
				string zipName = ToLua.CheckString(L, 2);
				string fileName = ToLua.CheckString(L, 3);
				UnityEngine.Vector3 position = ToLua.ToVector3(L, 4);
				float minDistance = (float) LuaDLL.luaL_checknumber(L, 5);
				float maxDistance = (float) LuaDLL.luaL_checknumber(L, 6);
				bool loop = LuaDLL.luaL_checkboolean(L, 7);
				int audioID = audioManager.PlayMusic(zipName, fileName, position, minDistance, maxDistance, loop);
				LuaDLL.lua_pushinteger(L, audioID);
				return 1;
			}
			// Reached for counts with no branch, such as 1, 5 or 8, and for three slots whose
			// third value is neither string nor boolean.
			return LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.AudioManager.PlayMusic");
		}
		catch (Exception ex)
		{
			return LuaDLL.toluaL_exception(L, ex);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int PlaySound(IntPtr L)
	{
		try
		{
			// Dispatch by stack size only, with no type tests. A zip name is required for counts
			// 3, 4 and 7, while count 6 takes the file name first with no zip.
			int count = LuaDLL.lua_gettop(L);
			if (count == 3)
			{
				LuaFramework.AudioManager audioManager = (LuaFramework.AudioManager) ToLua.CheckObject<LuaFramework.AudioManager>(L, 1);
				string zipName = ToLua.CheckString(L, 2);
				string fileName = ToLua.CheckString(L, 3);
				int audioID = audioManager.PlaySound(zipName, fileName);
				LuaDLL.lua_pushinteger(L, audioID);
				return 1;
			}
			// Four slots: the zip and file names followed by a position, with no distance or loop
			// arguments.
			if (count == 4)
			{
				LuaFramework.AudioManager audioManager = (LuaFramework.AudioManager) ToLua.CheckObject<LuaFramework.AudioManager>(L, 1);
				string zipName = ToLua.CheckString(L, 2);
				string fileName = ToLua.CheckString(L, 3);
				UnityEngine.Vector3 position = ToLua.ToVector3(L, 4);
				int audioID = audioManager.PlaySound(zipName, fileName, position);
				LuaDLL.lua_pushinteger(L, audioID);
				return 1;
			}
			// Same slot layout as the six-argument PlayMusic branch, but forwarded to PlaySound.
			if (count == 6)
			{
				LuaFramework.AudioManager audioManager = (LuaFramework.AudioManager) ToLua.CheckObject<LuaFramework.AudioManager>(L, 1);
				string fileName = ToLua.CheckString(L, 2);
				UnityEngine.Vector3 position = ToLua.ToVector3(L, 3);
				float minDistance = (float) LuaDLL.luaL_checknumber(L, 4);
				float maxDistance = (float) LuaDLL.luaL_checknumber(L, 5);
				bool loop = LuaDLL.luaL_checkboolean(L, 6);
				int audioID = audioManager.PlaySound(fileName, position, minDistance, maxDistance, loop);
				LuaDLL.lua_pushinteger(L, audioID);
				return 1;
			}
			if (count == 7)
			{
				LuaFramework.AudioManager audioManager = (LuaFramework.AudioManager) ToLua.CheckObject<LuaFramework.AudioManager>(L, 1);
				string zipName = ToLua.CheckString(L, 2);
				string fileName = ToLua.CheckString(L, 3);
				UnityEngine.Vector3 position = ToLua.ToVector3(L, 4);
				float minDistance = (float) LuaDLL.luaL_checknumber(L, 5);
				float maxDistance = (float) LuaDLL.luaL_checknumber(L, 6);
				bool loop = LuaDLL.luaL_checkboolean(L, 7);
				int audioID = audioManager.PlaySound(zipName, fileName, position, minDistance, maxDistance, loop);
				LuaDLL.lua_pushinteger(L, audioID);
				return 1;
			}
			// Counts 2 and 5 have no overload here and land on this error, unlike PlayMusic, which
			// accepts 2.
			return LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.AudioManager.PlaySound");
		}
		catch (Exception ex)
		{
			return LuaDLL.toluaL_exception(L, ex);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int FadeOut(IntPtr L)
	{
		try
		{
			// Instance, audio ID, target volume and duration, in that order.
			ToLua.CheckArgsCount(L, 4);
			LuaFramework.AudioManager audioManager = (LuaFramework.AudioManager) ToLua.CheckObject<LuaFramework.AudioManager>(L, 1);
			// The ID is truncated like other numbers, so 3.9 addresses audio 3.
			int audioID = (int) LuaDLL.luaL_checknumber(L, 2);
			float targetVol = (float) LuaDLL.luaL_checknumber(L, 3);
			float overTime = (float) LuaDLL.luaL_checknumber(L, 4);
			audioManager.FadeOut(audioID, targetVol, overTime);
			return 0;
		}
		catch (Exception ex)
		{
			return LuaDLL.toluaL_exception(L, ex);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int FadeIn(IntPtr L)
	{
		try
		{
			// FadeIn takes one more slot than FadeOut: the starting volume comes before the target
			// volume.
			ToLua.CheckArgsCount(L, 5);
			LuaFramework.AudioManager audioManager = (LuaFramework.AudioManager) ToLua.CheckObject<LuaFramework.AudioManager>(L, 1);
			int audioID = (int) LuaDLL.luaL_checknumber(L, 2);
			float srcVol = (float) LuaDLL.luaL_checknumber(L, 3);
			float targetVol = (float) LuaDLL.luaL_checknumber(L, 4);
			float overTime = (float) LuaDLL.luaL_checknumber(L, 5);
			audioManager.FadeIn(audioID, srcVol, targetVol, overTime);
			return 0;
		}
		catch (Exception ex)
		{
			return LuaDLL.toluaL_exception(L, ex);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Pause(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			LuaFramework.AudioManager audioManager = (LuaFramework.AudioManager) ToLua.CheckObject<LuaFramework.AudioManager>(L, 1);
			// Uses the ID returned by PlayMusic or PlaySound to choose which playback to pause.
			int audioID = (int) LuaDLL.luaL_checknumber(L, 2);
			audioManager.Pause(audioID);
			return 0;
		}
		catch (Exception ex)
		{
			return LuaDLL.toluaL_exception(L, ex);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int PauseAll(IntPtr L)
	{
		try
		{
			// Only the instance is expected, so mgr:PauseAll() passes the check while a dot call
			// with no arguments does not.
			ToLua.CheckArgsCount(L, 1);
			LuaFramework.AudioManager audioManager = (LuaFramework.AudioManager) ToLua.CheckObject<LuaFramework.AudioManager>(L, 1);
			audioManager.PauseAll();
			return 0;
		}
		catch (Exception ex)
		{
			return LuaDLL.toluaL_exception(L, ex);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int UnPause(IntPtr L)
	{
		try
		{
			// Mirror of Pause; expects the same ID that was paused earlier.
			ToLua.CheckArgsCount(L, 2);
			LuaFramework.AudioManager audioManager = (LuaFramework.AudioManager) ToLua.CheckObject<LuaFramework.AudioManager>(L, 1);
			int audioID = (int) LuaDLL.luaL_checknumber(L, 2);
			audioManager.UnPause(audioID);
			return 0;
		}
		catch (Exception ex)
		{
			return LuaDLL.toluaL_exception(L, ex);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int UnPauseAll(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			LuaFramework.AudioManager audioManager = (LuaFramework.AudioManager) ToLua.CheckObject<LuaFramework.AudioManager>(L, 1);
			audioManager.UnPauseAll();
			return 0;
		}
		catch (Exception ex)
		{
			return LuaDLL.toluaL_exception(L, ex);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Stop(IntPtr L)
	{
		try
		{
			// Chooses the Stop overload by the Lua type of slot 2: a number stops by ID, a string
			// stops by name, and the number test runs first.
			int count = LuaDLL.lua_gettop(L);
			if (count == 2 && TypeChecker.CheckTypes<int>(L, 2))
			{
				LuaFramework.AudioManager audioManager = (LuaFramework.AudioManager) ToLua.CheckObject<LuaFramework.AudioManager>(L, 1);
				// Not a checked read, because the branch condition already confirmed a number in
				// slot 2.
				int audioID = (int) LuaDLL.lua_tonumber(L, 2);
				audioManager.Stop(audioID);
				return 0;
			}
			if (count == 2 && TypeChecker.CheckTypes<string>(L, 2))
			{
				LuaFramework.AudioManager audioManager = (LuaFramework.AudioManager) ToLua.CheckObject<LuaFramework.AudioManager>(L, 1);
				string name = ToLua.ToString(L, 2);
				audioManager.Stop(name);
				return 0;
			}
			// Reached for any count other than 2, or when slot 2 is neither a number nor a string,
			// for example a table or nil.
			return LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.AudioManager.Stop");
		}
		catch (Exception ex)
		{
			return LuaDLL.toluaL_exception(L, ex);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int StopByPrefix(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			LuaFramework.AudioManager audioManager = (LuaFramework.AudioManager) ToLua.CheckObject<LuaFramework.AudioManager>(L, 1);
			// CheckString raises if the prefix is missing or not convertible, so StopByPrefix is
			// only called with a real string.
			string prefix = ToLua.CheckString(L, 2);
			audioManager.StopByPrefix(prefix);
			return 0;
		}
		catch (Exception ex)
		{
			return LuaDLL.toluaL_exception(L, ex);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int StopAll(IntPtr L)
	{
		try
		{
			// Only the instance is expected, like PauseAll and UnPauseAll.
			ToLua.CheckArgsCount(L, 1);
			LuaFramework.AudioManager audioManager = (LuaFramework.AudioManager) ToLua.CheckObject<LuaFramework.AudioManager>(L, 1);
			audioManager.StopAll();
			return 0;
		}
		catch (Exception ex)
		{
			return LuaDLL.toluaL_exception(L, ex);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int op_Equality(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			// ToObject does no type check; a value that is not a UnityEngine.Object makes the cast
			// throw, and the catch turns that into a Lua error.
			UnityEngine.Object x = (UnityEngine.Object) ToLua.ToObject(L, 1);
			UnityEngine.Object y = (UnityEngine.Object) ToLua.ToObject(L, 2);
			// Both operands are typed as UnityEngine.Object, so Unity's overloaded == is used
			// rather than plain reference equality, and a destroyed object compares equal to null.
			bool equal = x == y;
			LuaDLL.lua_pushboolean(L, equal);
			return 1;
		}
		catch (Exception ex)
		{
			return LuaDLL.toluaL_exception(L, ex);
		}
	}
}

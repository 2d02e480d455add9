// Stand-in for ToLua's LuaInterface: LuaDLL (the Lua C API calls the wraps make), LuaCSFunction, MonoPInvokeCallbackAttribute.
using System;
using KeraLua;

namespace LuaInterface
{
	/// <summary>A C# function Lua can call: reads its arguments from the stack, returns how many results it pushed.</summary>
	public delegate int LuaCSFunction(IntPtr luaState);

	/// <summary>Marks wrap functions that native Lua calls back (needed by AOT builds; only a marker here).</summary>
	[AttributeUsage(AttributeTargets.Method)]
	public class MonoPInvokeCallbackAttribute : Attribute
	{
		public MonoPInvokeCallbackAttribute(Type type) { }
	}

	/// <summary>
	/// The C API on KeraLua (Lua 5.4). luaL_check* throw a LuaException (the wraps' catch turns it into a
	/// Lua error). luaL_throw / toluaL_exception never longjmp through C# frames: they leave the message
	/// with the state and the LuaState trampoline raises it as a Lua error once the wrap has returned.
	/// </summary>
	public static class LuaDLL
	{
		public static int lua_gettop(IntPtr L) { return Lua.FromIntPtr(L).GetTop(); }
		public static void lua_pushboolean(IntPtr L, bool value) { Lua.FromIntPtr(L).PushBoolean(value); }
		public static void lua_pushnumber(IntPtr L, double number) { Lua.FromIntPtr(L).PushNumber(number); }
		public static void lua_pushinteger(IntPtr L, long n) { Lua.FromIntPtr(L).PushInteger(n); }
		public static bool lua_toboolean(IntPtr L, int idx) { return Lua.FromIntPtr(L).ToBoolean(idx); }
		public static double lua_tonumber(IntPtr L, int idx) { return Lua.FromIntPtr(L).ToNumber(idx); }

		public static double luaL_checknumber(IntPtr L, int stackPos)
		{
			Lua l = Lua.FromIntPtr(L);
			if (l.Type(stackPos) != LuaType.Number)
				throw ToLua.ArgError(L, stackPos, "number");
			return l.ToNumber(stackPos);
		}

		public static bool luaL_checkboolean(IntPtr L, int stackPos)
		{
			Lua l = Lua.FromIntPtr(L);
			if (l.Type(stackPos) != LuaType.Boolean)
				throw ToLua.ArgError(L, stackPos, "boolean");
			return l.ToBoolean(stackPos);
		}

		/// <summary>Raises a Lua error with this message when the calling wrap returns.</summary>
		public static int luaL_throw(IntPtr L, string message)
		{
			LuaState.RaiseOnReturn(message);
			return 0;
		}

		/// <summary>Raises a Lua error with the exception's message when the calling wrap returns.</summary>
		public static int toluaL_exception(IntPtr L, Exception e)
		{
			LuaState.RaiseOnReturn(e.Message);
			return 0;
		}
	}
}

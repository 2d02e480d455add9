// Stand-in for ToLua's LuaInterface: ToLua (argument reading and pushing for the wraps) and TypeChecker (overload tests).
using System;
using KeraLua;
using UnityEngine;

namespace LuaInterface
{
	/// <summary>
	/// Check* throw a LuaException ("bad argument #n to 'Class.Method' (x expected, got y)") that the
	/// wraps turn into a Lua error. nil is accepted (as null) only where a Lua function or table is
	/// expected; CheckObject wants a live object of the type.
	/// </summary>
	public static class ToLua
	{
		public static void CheckArgsCount(IntPtr L, int count)
		{
			if (LuaDLL.lua_gettop(L) != count)
				throw new LuaException("invalid arguments to method: " + LuaState.sCurrentMethod);
		}

		public static string CheckString(IntPtr L, int stackPos)
		{
			Lua l = Lua.FromIntPtr(L);
			if (l.Type(stackPos) != LuaType.String)
				throw ArgError(L, stackPos, "string");
			return l.ToString(stackPos, false);
		}

		/// <summary>A string (numbers converted); null for anything else.</summary>
		public static string ToString(IntPtr L, int stackPos)
		{
			Lua l = Lua.FromIntPtr(L);
			return l.IsStringOrNumber(stackPos) ? l.ToString(stackPos, false) : null;
		}

		public static LuaFunction CheckLuaFunction(IntPtr L, int stackPos)
		{
			LuaType t = Lua.FromIntPtr(L).Type(stackPos);
			if (t != LuaType.Function && t != LuaType.Nil)
				throw ArgError(L, stackPos, "function");
			return ToLuaFunction(L, stackPos);
		}

		/// <summary>The function at stackPos; null for nil (or anything that is not a function).</summary>
		public static LuaFunction ToLuaFunction(IntPtr L, int stackPos)
		{
			Lua l = Lua.FromIntPtr(L);
			return l.Type(stackPos) == LuaType.Function ? (LuaFunction)LuaState.Get(L).ToValue(l, stackPos) : null;
		}

		public static LuaTable CheckLuaTable(IntPtr L, int stackPos)
		{
			Lua l = Lua.FromIntPtr(L);
			LuaType t = l.Type(stackPos);
			if (t != LuaType.Table && t != LuaType.Nil)
				throw ArgError(L, stackPos, "table");
			return t == LuaType.Table ? (LuaTable)LuaState.Get(L).ToValue(l, stackPos) : null;
		}

		public static object CheckObject<T>(IntPtr L, int stackPos)
		{
			object o = ToObject(L, stackPos);
			UnityEngine.Object uo = o as UnityEngine.Object;
			if (!(o is T) || (uo is not null && uo == null))
				throw ArgError(L, stackPos, typeof(T).FullName);
			return o;
		}

		/// <summary>The C# object of a userdata; null for nil or any other value.</summary>
		public static object ToObject(IntPtr L, int stackPos)
		{
			return LuaState.Get(L).ToObject(Lua.FromIntPtr(L), stackPos);
		}

		/// <summary>A table {x=, y=, z=} (missing fields 0) or a Vector3 userdata; anything else is zero.</summary>
		public static Vector3 ToVector3(IntPtr L, int stackPos)
		{
			Lua l = Lua.FromIntPtr(L);
			if (l.Type(stackPos) != LuaType.Table)
			{
				object o = ToObject(L, stackPos);
				return o is Vector3 ? (Vector3)o : new Vector3(0, 0, 0);
			}
			int t = l.AbsIndex(stackPos);
			float[] v = new float[3];
			string[] keys = { "x", "y", "z" };
			for (int i = 0; i < 3; i++)
			{
				l.PushString(keys[i]);
				l.RawGet(t);
				v[i] = (float)l.ToNumber(-1);
				l.Pop(1);
			}
			return new Vector3(v[0], v[1], v[2]);
		}

		/// <summary>Pushes o with the metatable of T's class; nil for null or a destroyed engine object.</summary>
		public static void PushSealed<T>(IntPtr L, T o)
		{
			LuaState.Get(L).PushObject(Lua.FromIntPtr(L), o, typeof(T));
		}

		/// <summary>__tostring for wrapped objects: the object's ToString().</summary>
		public static int op_ToString(IntPtr L)
		{
			object o = ToObject(L, 1);
			Lua.FromIntPtr(L).PushString(o == null ? "null" : o.ToString());
			return 1;
		}

		internal static LuaException ArgError(IntPtr L, int stackPos, string expected)
		{
			Lua l = Lua.FromIntPtr(L);
			object o = ToObject(L, stackPos);
			string got = o != null ? o.GetType().FullName : l.TypeName(l.Type(stackPos));
			return new LuaException(string.Format("bad argument #{0} to '{1}' ({2} expected, got {3})", stackPos, LuaState.sCurrentMethod, expected, got));
		}
	}

	/// <summary>
	/// Overload tests: each type argument is checked against the value at pos, pos+1, ... Numbers fit
	/// any numeric type, booleans bool, strings string, functions/tables (or nil) LuaFunction/LuaTable,
	/// userdata a type its object is an instance of, nil any other class type.
	/// </summary>
	public static class TypeChecker
	{
		public static bool CheckTypes<T1>(IntPtr L, int pos) { return Fits(L, pos, typeof(T1)); }
		public static bool CheckTypes<T1, T2, T3>(IntPtr L, int pos) { return Fits(L, pos, typeof(T1), typeof(T2), typeof(T3)); }
		public static bool CheckTypes<T1, T2, T3, T4>(IntPtr L, int pos) { return Fits(L, pos, typeof(T1), typeof(T2), typeof(T3), typeof(T4)); }
		public static bool CheckTypes<T1, T2, T3, T4, T5>(IntPtr L, int pos) { return Fits(L, pos, typeof(T1), typeof(T2), typeof(T3), typeof(T4), typeof(T5)); }
		public static bool CheckTypes<T1, T2, T3, T4, T5, T6>(IntPtr L, int pos) { return Fits(L, pos, typeof(T1), typeof(T2), typeof(T3), typeof(T4), typeof(T5), typeof(T6)); }

		static bool Fits(IntPtr L, int pos, params Type[] types)
		{
			Lua l = Lua.FromIntPtr(L);
			for (int i = 0; i < types.Length; i++)
			{
				Type t = types[i];
				LuaType lt = l.Type(pos + i);
				bool ok;
				if (t == typeof(string)) ok = lt == LuaType.String;
				else if (t == typeof(bool)) ok = lt == LuaType.Boolean;
				else if (t.IsPrimitive) ok = lt == LuaType.Number;
				else if (t == typeof(LuaFunction)) ok = lt == LuaType.Function || lt == LuaType.Nil;
				else if (t == typeof(LuaTable)) ok = lt == LuaType.Table || lt == LuaType.Nil;
				else if (lt == LuaType.Nil) ok = !t.IsValueType;
				else ok = t.IsInstanceOfType(ToLua.ToObject(L, pos + i));
				if (!ok)
					return false;
			}
			return true;
		}
	}
}

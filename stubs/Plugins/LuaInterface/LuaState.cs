// Stand-in for ToLua's LuaInterface: LuaState (a real Lua 5.4 VM from KeraLua; wrap registration, globals, chunks and files) and LuaException.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using KeraLua;

namespace LuaInterface
{
	public class LuaException : Exception
	{
		public LuaException(string message) : base(message) { }
	}

	/// <summary>
	/// One Lua VM. Wraps register C# functions into tables: BeginClass(type, base, name) makes the global
	/// table `name ?? type.Name` that is also the metatable of that type's objects (methods with `:`,
	/// __eq, __tostring; missing keys are looked up in the registered base class, an unregistered base is
	/// skipped); BeginStaticLibs(name) makes a plain global table, RegVar adds a property read by a getter.
	/// C# objects reach Lua as full userdata holding a handle; the same object gives the same userdata.
	/// Each RegFunction entry is a Lua closure around the raw C# function: when the C# side reported an
	/// error (LuaDLL.luaL_throw / toluaL_exception, or an exception), the closure calls error(msg, 2),
	/// so the error is catchable with pcall and carries the caller's "chunk:line:" position.
	/// Lua's print writes a line to the console. C# values pushed to Lua: null is nil, bool, numbers,
	/// string, LuaFunction/LuaTable, anything else as userdata. Lua values read back: nil is null,
	/// numbers are double, tables and functions are LuaTable / LuaFunction, userdata is the object.
	/// </summary>
	public class LuaState : IDisposable
	{
		const int Magic = 0x70A1;
		const string Glue = @"
local function check(ok, ...)
	if ok then return ... end
	error((...), 2)
end
local function wrap(raw)
	return function(...) return check(raw(...)) end
end
local function libvar(t, k, get, set)
	local mt = getmetatable(t)
	if not mt then
		local gets, sets = {}, {}
		mt = { gets = gets, sets = sets }
		mt.__index = function(_, key) local g = gets[key] if g then return g() end end
		mt.__newindex = function(tt, key, v)
			if sets[key] then sets[key](v) elseif gets[key] then error('property ' .. key .. ' is read-only', 2) else rawset(tt, key, v) end
		end
		setmetatable(t, mt)
	end
	mt.gets[k] = get
	mt.sets[k] = set
end
local write = print
print = function(...)
	local t = table.pack(...)
	for i = 1, t.n do t[i] = tostring(t[i]) end
	write(table.concat(t, '\t', 1, t.n))
end
return wrap, libvar, setmetatable({}, { __mode = 'v' })";

		static readonly Dictionary<IntPtr, LuaState> sStates = new Dictionary<IntPtr, LuaState>();
		static string sPendingError;
		internal static string sCurrentMethod;

		internal Lua L;
		readonly List<KeraLua.LuaFunction> mKeep = new List<KeraLua.LuaFunction>();	// delegates native Lua holds: kept from the GC
		readonly Dictionary<Type, int> mClassRefs = new Dictionary<Type, int>();
		readonly Dictionary<object, int> mHandles = new Dictionary<object, int>(ReferenceEqualityComparer.Instance);
		readonly Dictionary<int, object> mObjects = new Dictionary<int, object>();
		readonly int mWrapRef, mVarRef, mUboxRef, mObjectMtRef;
		readonly KeraLua.LuaFunction mGc;
		int mNextHandle;
		string mPrefix;

		public LuaState()
		{
			L = new Lua();
			L.OpenLibs();
			sStates[L.Handle] = this;
			L.PushCFunction(Keep(p =>
			{
				Console.WriteLine(Lua.FromIntPtr(p).ToString(1, false));
				return 0;
			}));
			L.SetGlobal("print");
			if (L.LoadString(Glue, "tolua") != LuaStatus.OK)
				throw new LuaException(L.ToString(-1));
			L.Call(0, 3);
			mUboxRef = L.Ref(LuaRegistry.Index);
			mVarRef = L.Ref(LuaRegistry.Index);
			mWrapRef = L.Ref(LuaRegistry.Index);
			mGc = Keep(p =>
			{
				int h = ReadHandle(Lua.FromIntPtr(p), 1);
				object o;
				if (h != 0 && mObjects.Remove(h, out o) && mHandles.TryGetValue(o, out int cur) && cur == h)
					mHandles.Remove(o);
				return 0;
			});
			L.NewTable();
			L.PushCFunction(mGc);
			L.SetField(-2, "__gc");
			RegFunction("__tostring", ToLua.op_ToString);
			mObjectMtRef = L.Ref(LuaRegistry.Index);
		}

		/// <summary>Kept from ToLua's start-up sequence; the state is ready once constructed.</summary>
		public void Start()
		{
		}

		public void BeginStaticLibs(string name)
		{
			L.NewTable();
			L.PushCopy(-1);
			L.SetGlobal(name);
			mPrefix = name;
		}

		public void EndStaticLibs()
		{
			L.Pop(1);
		}

		public void BeginClass(Type t, Type baseType, string name = null)
		{
			L.NewTable();
			L.PushCopy(-1);
			L.SetField(-2, "__index");
			L.PushCFunction(mGc);
			L.SetField(-2, "__gc");
			int baseRef;
			if (baseType != null && mClassRefs.TryGetValue(baseType, out baseRef))
			{
				L.RawGetInteger(LuaRegistry.Index, baseRef);
				L.SetMetaTable(-2);
			}
			L.PushCopy(-1);
			mClassRefs[t] = L.Ref(LuaRegistry.Index);
			L.PushCopy(-1);
			L.SetGlobal(name ?? t.Name);
			mPrefix = t.FullName;
		}

		public void EndClass()
		{
			L.Pop(1);
		}

		/// <summary>Adds a function to the table opened by BeginClass / BeginStaticLibs.</summary>
		public void RegFunction(string name, LuaCSFunction func)
		{
			PushWrapped(name, func);
			L.SetField(-2, name);
		}

		/// <summary>Adds a property to the table opened by BeginStaticLibs: reading calls get, writing calls set (null: read-only).</summary>
		public void RegVar(string name, LuaCSFunction get, LuaCSFunction set)
		{
			L.RawGetInteger(LuaRegistry.Index, mVarRef);
			L.PushCopy(-2);
			L.PushString(name);
			if (get != null) PushWrapped(name, get); else L.PushNil();
			if (set != null) PushWrapped(name, set); else L.PushNil();
			L.Call(4, 0);
		}

		/// <summary>A global: set pushes the C# value (objects as userdata), get reads it back.</summary>
		public object this[string name]
		{
			get
			{
				L.GetGlobal(name);
				object o = ToValue(L, -1);
				L.Pop(1);
				return o;
			}
			set
			{
				Push(L, value);
				L.SetGlobal(name);
			}
		}

		/// <summary>Runs a chunk; returns its results. A Lua error throws LuaException with the Lua message.</summary>
		public object[] DoString(string chunk, string chunkName = "LuaState.DoString")
		{
			int top = L.GetTop();
			if (L.LoadString(chunk, chunkName) != LuaStatus.OK)
				throw Fail(L, top);
			return PCall(L, top, 0);
		}

		/// <summary>Runs a file; a relative name is taken from LuaConst.luaResDir (the game's own setting, read by name).</summary>
		public object[] DoFile(string fileName)
		{
			string path = fileName;
			if (!Path.IsPathRooted(path))
			{
				Type luaConst = Type.GetType("LuaConst, Assembly-CSharp");
				string dir = luaConst == null ? null : luaConst.GetField("luaResDir").GetValue(null) as string;
				path = Path.Combine(dir ?? "", fileName);
			}
			if (!File.Exists(path))
				throw new LuaException("cannot open " + path);
			return DoString(File.ReadAllText(path), "@" + fileName);
		}

		public void Dispose()
		{
			if (L == null)
				return;
			sStates.Remove(L.Handle);
			L.Close();
			L = null;
			mObjects.Clear();
			mHandles.Clear();
		}

		// ---- used by ToLua, LuaDLL, LuaFunction, LuaTable ----

		internal static LuaState Get(IntPtr p)
		{
			return sStates[Lua.FromIntPtr(p).MainThread.Handle];
		}

		internal static void RaiseOnReturn(string message)
		{
			sPendingError = message ?? "";
		}

		KeraLua.LuaFunction Keep(KeraLua.LuaFunction f)
		{
			mKeep.Add(f);
			return f;
		}

		// Pushes the Lua closure that calls func and raises its reported error.
		void PushWrapped(string name, LuaCSFunction func)
		{
			string method = mPrefix + "." + name;
			L.RawGetInteger(LuaRegistry.Index, mWrapRef);
			L.PushCFunction(Keep(p =>
			{
				string outer = sCurrentMethod;
				sCurrentMethod = method;
				sPendingError = null;
				int n;
				try
				{
					n = func(p);
				}
				catch (Exception e)
				{
					n = 0;
					sPendingError = e.Message;
				}
				sCurrentMethod = outer;
				Lua l = Lua.FromIntPtr(p);
				if (sPendingError != null)
				{
					string msg = sPendingError;
					sPendingError = null;
					l.SetTop(0);
					l.PushBoolean(false);
					l.PushString(msg);
					return 2;
				}
				l.PushBoolean(true);
				l.Insert(-(n + 1));
				return n + 1;
			}));
			L.Call(1, 1);
		}

		internal int ReadHandle(Lua l, int idx)
		{
			if (l.Type(idx) != LuaType.UserData || l.RawLen(idx) != 8)
				return 0;
			IntPtr mem = l.ToUserData(idx);
			return Marshal.ReadInt32(mem) == Magic ? Marshal.ReadInt32(mem, 4) : 0;
		}

		internal object ToObject(Lua l, int idx)
		{
			object o;
			return mObjects.TryGetValue(ReadHandle(l, idx), out o) ? o : null;
		}

		/// <summary>Pushes o as userdata with the metatable of the nearest registered class of asType.</summary>
		internal void PushObject(Lua l, object o, Type asType)
		{
			UnityEngine.Object uo = o as UnityEngine.Object;
			if (o == null || (uo is not null && uo == null))
			{
				l.PushNil();
				return;
			}
			int h;
			l.RawGetInteger(LuaRegistry.Index, mUboxRef);
			if (mHandles.TryGetValue(o, out h))
			{
				if (l.RawGetInteger(-1, h) == LuaType.UserData)
				{
					l.Remove(-2);
					return;
				}
				l.Pop(1);
			}
			h = ++mNextHandle;	// a collected userdata's handle is freed by its __gc, so never reuse it
			mHandles[o] = h;
			mObjects[h] = o;
			IntPtr mem = l.NewUserData(8);
			Marshal.WriteInt32(mem, Magic);
			Marshal.WriteInt32(mem, 4, h);
			int mt = mObjectMtRef, r;
			for (Type t = asType; t != null; t = t.BaseType)
				if (mClassRefs.TryGetValue(t, out r))
				{
					mt = r;
					break;
				}
			l.RawGetInteger(LuaRegistry.Index, mt);
			l.SetMetaTable(-2);
			l.PushCopy(-1);
			l.RawSetInteger(-3, h);
			l.Remove(-2);
		}

		internal void Push(Lua l, object o)
		{
			if (o == null) l.PushNil();
			else if (o is bool) l.PushBoolean((bool)o);
			else if (o is string) l.PushString((string)o);
			else if (o is float || o is double || o is decimal) l.PushNumber(Convert.ToDouble(o));
			else if (o is int || o is long || o is short || o is byte || o is uint || o is sbyte || o is ushort) l.PushInteger(Convert.ToInt64(o));
			else if (o is LuaRef) l.RawGetInteger(LuaRegistry.Index, ((LuaRef)o).mRef);
			else PushObject(l, o, o.GetType());
		}

		internal object ToValue(Lua l, int idx)
		{
			switch (l.Type(idx))
			{
				case LuaType.Boolean: return l.ToBoolean(idx);
				case LuaType.Number: return l.ToNumber(idx);
				case LuaType.String: return l.ToString(idx, false);
				case LuaType.Table: return new LuaTable(this, MakeRef(l, idx));
				case LuaType.Function: return new LuaFunction(this, MakeRef(l, idx));
				case LuaType.UserData: return ToObject(l, idx);
				default: return null;
			}
		}

		internal int MakeRef(Lua l, int idx)
		{
			l.PushCopy(idx);
			return l.Ref(LuaRegistry.Index);
		}

		// Calls the function sitting above `top` (its args after it); returns its results.
		internal object[] PCall(Lua l, int top, int nargs)
		{
			if (l.PCall(nargs, -1, 0) != LuaStatus.OK)
				throw Fail(l, top);
			object[] results = new object[l.GetTop() - top];
			for (int i = 0; i < results.Length; i++)
				results[i] = ToValue(l, top + 1 + i);
			l.SetTop(top);
			return results;
		}

		static LuaException Fail(Lua l, int top)
		{
			string msg = l.ToString(-1, false);
			l.SetTop(top);
			return new LuaException(msg);
		}
	}
}

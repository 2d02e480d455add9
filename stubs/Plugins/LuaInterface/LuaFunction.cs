// Stand-in for ToLua's LuaInterface: LuaFunction and LuaTable (C# handles on Lua values).
using KeraLua;

namespace LuaInterface
{
	/// <summary>A Lua value held in the registry.</summary>
	public abstract class LuaRef
	{
		internal readonly LuaState mState;
		internal int mRef;

		internal LuaRef(LuaState state, int reference)
		{
			mState = state;
			mRef = reference;
		}
	}

	public class LuaFunction : LuaRef
	{
		internal LuaFunction(LuaState state, int reference) : base(state, reference) { }

		/// <summary>Calls the function with these arguments; returns its results. A Lua error throws LuaException.</summary>
		public object[] Call(params object[] args)
		{
			Lua l = mState.L;
			int top = l.GetTop();
			l.RawGetInteger(LuaRegistry.Index, mRef);
			args = args ?? new object[] { null };
			foreach (object a in args)
				mState.Push(l, a);
			return mState.PCall(l, top, args.Length);
		}
	}

	public class LuaTable : LuaRef
	{
		internal LuaTable(LuaState state, int reference) : base(state, reference) { }

		/// <summary>
		/// Method call t:funcName(args...): the table itself is passed first. A missing (nil) field does
		/// nothing and returns null; a Lua error throws LuaException.
		/// </summary>
		public object[] Call(string funcName, params object[] args)
		{
			Lua l = mState.L;
			int top = l.GetTop();
			l.RawGetInteger(LuaRegistry.Index, mRef);
			l.GetField(-1, funcName);
			if (l.IsNil(-1))
			{
				l.SetTop(top);
				return null;
			}
			l.Insert(-2);
			args = args ?? new object[] { null };
			foreach (object a in args)
				mState.Push(l, a);
			return mState.PCall(l, top, args.Length + 1);
		}
	}
}

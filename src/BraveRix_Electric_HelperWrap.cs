/*
 * Lets Lua scripts call the static Helper API: Register builds a Lua table named "Helper" and maps
 * each Lua key to one wrapper below. Every wrapper follows the same path: read its arguments from
 * the Lua stack, call Helper, push any result back, and return how many values it pushed. Wrappers
 * with optional parameters choose a branch by argument count and fill the missing trailing values
 * with fixed defaults. MusicPlay also tells apart two C# overloads by the Lua types of the
 * arguments. The only state the wrappers touch is on the Lua stack and inside Helper.
 */
using LuaInterface;
using System;
using UnityEngine;
using BraveRix.Electric;

/// <summary>
/// Exposes BraveRix.Electric.Helper to Lua as the static library "Helper". Each wrapper checks the
/// argument count, reads the arguments and calls the matching static Helper member. Any C#
/// exception is handed back to Lua as a Lua error instead of crossing the native boundary.
/// </summary>
public class BraveRix_Electric_HelperWrap
{
	/// <summary>
	/// Call once per LuaState before any Lua code uses Helper. Every RegFunction and RegVar here
	/// must sit between BeginStaticLibs and EndStaticLibs so that it lands in the Helper table.
	/// </summary>
	public static void Register(LuaState L)
	{ 
		// Opens the "Helper" table. Each registration until EndStaticLibs becomes a field of it,
		// so Lua calls these as Helper.Name(...).
		L.BeginStaticLibs("Helper");

            // The string is the key Lua code calls by. Renaming it changes the Lua-facing API even
            // if the C# method keeps its name.
            L.RegFunction("EnableEasyTouch", EnableEasyTouch);
            L.RegFunction("EnablePlayerTouch", EnablePlayerTouch);
            L.RegFunction("PlayerAttachLua", PlayerAttachLua);
            L.RegFunction("PlayerDeattachLua", PlayerDeattachLua);
            L.RegFunction("GamePause", GamePause);
            L.RegFunction("GameResume", GameResume);
            L.RegFunction("Unload", Unload);
            L.RegFunction("LoadConfigs", LoadConfigs);
            L.RegFunction("LoadStage", LoadStage);
            L.RegFunction("DestroyStage", DestroyStage);
            L.RegFunction("MusicAddListener", MusicAddListener);
            L.RegFunction("MusicRemoveListener", MusicRemoveListener);
            L.RegFunction("MusicSetOnsetConfig", MusicSetOnsetConfig);
            L.RegFunction("MusicHasLocalCache", MusicHasLocalCache);
            L.RegFunction("MusicIsLoading", MusicIsLoading);
            L.RegFunction("MusicLoad", MusicLoad);
            L.RegFunction("MusicPlayDefault", MusicPlayDefault);
            L.RegFunction("MusicPlay", MusicPlay);
            L.RegFunction("MusicStop", MusicStop);
            L.RegFunction("MusicPause", MusicPause);
            L.RegFunction("MusicSetPitch", MusicSetPitch);

            // The setter is null, so only reading Helper.characterTrans from Lua is routed to C#.
            L.RegVar("characterTrans", get_characterTrans, null);

		// Closes the Helper table. A registration placed after this line would not be added to
		// Helper.
		L.EndStaticLibs();
	}

        /// <summary>
        /// Native Lua calls this static method through a function pointer. The attribute keeps that
        /// callback usable on ahead-of-time compiled platforms, so every wrapper carries it.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
 	static int EnableEasyTouch(IntPtr L)
        {
        	try
  		{
                        // Demands exactly one argument. A call with none or with extra arguments
                        // raises a Lua error before Helper is reached.
                        ToLua.CheckArgsCount(L, 1);
                        bool _value = LuaDLL.luaL_checkboolean( L,1 );
                        Helper.EnableEasyTouch(_value);
        		// The return value is the number of results left on the stack for Lua. Zero means
        		// the Lua call returns nothing.
        		return 0;
        	}
  		catch(Exception e)
  		{
  			// Turns a C# exception thrown by argument checks or by Helper into a Lua error, so Lua
  			// code can catch it with pcall.
  			return LuaDLL.toluaL_exception(L, e);
  		}
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
 	static int EnablePlayerTouch(IntPtr L)
        {
        	try
  		{
        		// The number of arguments Lua passed, which picks the branch below.
        		int count = LuaDLL.lua_gettop(L);

        		if (count == 1)
        		{
                                bool _value = LuaDLL.luaL_checkboolean( L,1 );
                                // With one argument, the second parameter defaults to true. For
                                // example, Helper.EnablePlayerTouch(false) from Lua becomes
                                // EnablePlayerTouch(false, true).
                                Helper.EnablePlayerTouch(_value,true);
        			return 0;
        		}
        		else if (count == 2)
        		{
                                bool _value = LuaDLL.luaL_checkboolean( L,1 );
                                bool _isEasyTouch = LuaDLL.luaL_checkboolean( L,2 );
                                Helper.EnablePlayerTouch(_value,_isEasyTouch);
        			return 0;
        		}
        		// Reached with zero arguments or with three or more. The Lua error names the C#
        		// method so the caller can find it.
        		return LuaDLL.luaL_throw(L, "invalid arguments to method: BraveRix.Electric.Helper.EnablePlayerTouch");
  		}
  		catch(Exception e)
  		{
  			return LuaDLL.toluaL_exception(L, e);
  		}
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
 	static int PlayerAttachLua(IntPtr L)
        {
        	try
  		{
                        ToLua.CheckArgsCount(L, 1);
                        // Argument 1 must be a Lua table. Helper receives a LuaTable reference to
                        // that same table, not a copy of its contents.
                        LuaTable _listenerTable = ToLua.CheckLuaTable(L, 1);
                        Helper.PlayerAttachLua(_listenerTable);
        		return 0;
        	}
  		catch(Exception e)
  		{
  			return LuaDLL.toluaL_exception(L, e);
  		}
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
 	static int PlayerDeattachLua(IntPtr L)
        {
        	try
  		{
                        // Takes no arguments. Passing anything, even nil, makes the count nonzero
                        // and raises an error.
                        ToLua.CheckArgsCount(L, 0);
                        Helper.PlayerDeattachLua();
        		return 0;
        	}
  		catch(Exception e)
  		{
  			return LuaDLL.toluaL_exception(L, e);
  		}
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
 	static int GamePause(IntPtr L)
        {
        	try
  		{
                        ToLua.CheckArgsCount(L, 0);
                        Helper.GamePause();
        		return 0;
        	}
  		catch(Exception e)
  		{
  			return LuaDLL.toluaL_exception(L, e);
  		}
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
 	static int GameResume(IntPtr L)
        {
        	try
  		{
                        ToLua.CheckArgsCount(L, 0);
                        Helper.GameResume();
        		return 0;
        	}
  		catch(Exception e)
  		{
  			return LuaDLL.toluaL_exception(L, e);
  		}
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
 	static int Unload(IntPtr L)
        {
        	try
  		{
                        ToLua.CheckArgsCount(L, 0);
                        Helper.Unload();
        		return 0;
        	}
  		catch(Exception e)
  		{
  			return LuaDLL.toluaL_exception(L, e);
  		}
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
 	static int LoadConfigs(IntPtr L)
        {
        	try
  		{
                        // The order is fixed: two path strings, then a Lua function that Helper
                        // holds as the completion handler.
                        ToLua.CheckArgsCount(L, 3);
                        string _electricMusicInfoRootPath = ToLua.CheckString(L, 1);
                        string _stageInfoRootPath = ToLua.CheckString(L, 2);
                        LuaFunction _completeHandler = ToLua.CheckLuaFunction(L, 3);
                        Helper.LoadConfigs(_electricMusicInfoRootPath,_stageInfoRootPath,_completeHandler);
        		return 0;
        	}
  		catch(Exception e)
  		{
  			return LuaDLL.toluaL_exception(L, e);
  		}
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
 	static int LoadStage(IntPtr L)
        {
        	try
  		{
                        ToLua.CheckArgsCount(L, 5);
                        string _assetBundlesFolderPath = ToLua.CheckString(L, 1);
                        // A Lua number is a double, and the cast truncates toward zero, so 3.9
                        // becomes stage 3 and -2.5 becomes -2. Values outside the int range give a
                        // result that C# leaves unspecified.
                        int _intStageId = (int)LuaDLL.luaL_checknumber(L, 2);
                        string _prefabName = ToLua.CheckString(L, 3);
                        string _bundleName = ToLua.CheckString(L, 4);
                        LuaFunction _completeHandler = ToLua.CheckLuaFunction(L, 5);
                        Helper.LoadStage(_assetBundlesFolderPath,_intStageId,_prefabName,_bundleName,_completeHandler);
        		return 0;
        	}
  		catch(Exception e)
  		{
  			return LuaDLL.toluaL_exception(L, e);
  		}
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
 	static int DestroyStage(IntPtr L)
        {
        	try
  		{
                        ToLua.CheckArgsCount(L, 0);
                        Helper.DestroyStage();
        		return 0;
        	}
  		catch(Exception e)
  		{
  			return LuaDLL.toluaL_exception(L, e);
  		}
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
 	static int MusicAddListener(IntPtr L)
        {
        	try
  		{
                        ToLua.CheckArgsCount(L, 2);
                        LuaFunction _onsetHandler = ToLua.CheckLuaFunction(L, 1);
                        LuaFunction _electricEventHandler = ToLua.CheckLuaFunction(L, 2);
                        // Both handlers must be Lua functions. Helper returns an id that
                        // identifies this listener pair.
                        uint _listenerId = Helper.MusicAddListener(_onsetHandler,_electricEventHandler);
                        // A double holds every uint exactly, so the id reaches Lua without loss
                        // and can be passed back unchanged to MusicRemoveListener.
                        LuaDLL.lua_pushnumber(L, _listenerId);
                        return 1;
        	}
  		catch(Exception e)
  		{
  			return LuaDLL.toluaL_exception(L, e);
  		}
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
 	static int MusicRemoveListener(IntPtr L)
        {
        	try
  		{
                        ToLua.CheckArgsCount(L, 1);
                        // Pass back exactly the number MusicAddListener returned. Fractions are
                        // truncated by the cast, so 7.8 would target listener 7.
                        uint _listenerId = (uint)LuaDLL.luaL_checknumber(L, 1);
                        Helper.MusicRemoveListener(_listenerId);
        		return 0;
        	}
  		catch(Exception e)
  		{
  			return LuaDLL.toluaL_exception(L, e);
  		}
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
 	static int MusicSetOnsetConfig(IntPtr L)
        {
        	try
  		{
        		// Any trailing values not given are filled with 3, 5 and 20, in that order.
        		int count = LuaDLL.lua_gettop(L);

        		if (count == 0)
        		{
                                Helper.MusicSetOnsetConfig(3f,5f,20f);
        			return 0;
        		}
        		else if (count == 1)
        		{
                                float _onsetConfigTouchRange = (float)LuaDLL.luaL_checknumber(L, 1);
                                // One argument sets only the touch range. For example,
                                // Helper.MusicSetOnsetConfig(4) becomes (4, 5, 20).
                                Helper.MusicSetOnsetConfig(_onsetConfigTouchRange,5f,20f);
        			return 0;
        		}
        		else if (count == 2)
        		{
                                float _onsetConfigTouchRange = (float)LuaDLL.luaL_checknumber(L, 1);
                                float _onsetConfigSafeRange = (float)LuaDLL.luaL_checknumber(L, 2);
                                Helper.MusicSetOnsetConfig(_onsetConfigTouchRange,_onsetConfigSafeRange,20f);
        			return 0;
        		}
        		else if (count == 3)
        		{
                                float _onsetConfigTouchRange = (float)LuaDLL.luaL_checknumber(L, 1);
                                float _onsetConfigSafeRange = (float)LuaDLL.luaL_checknumber(L, 2);
                                float _onsetConfigScale = (float)LuaDLL.luaL_checknumber(L, 3);
                                Helper.MusicSetOnsetConfig(_onsetConfigTouchRange,_onsetConfigSafeRange,_onsetConfigScale);
        			return 0;
        		}
        		// Reached only with four or more arguments, since counts 0 to 3 all return above.
        		return LuaDLL.luaL_throw(L, "invalid arguments to method: BraveRix.Electric.Helper.MusicSetOnsetConfig");
  		}
  		catch(Exception e)
  		{
  			return LuaDLL.toluaL_exception(L, e);
  		}
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
 	static int MusicHasLocalCache(IntPtr L)
        {
        	try
  		{
                        ToLua.CheckArgsCount(L, 1);
                        // Same truncating number-to-int conversion as LoadStage, so a fractional
                        // stage id selects the lower whole stage.
                        int _intStageId = (int)LuaDLL.luaL_checknumber(L, 1);
                        bool o = Helper.MusicHasLocalCache(_intStageId);
                        // Pushes Helper's answer as a Lua boolean. The return of 1 tells Lua that
                        // one result is waiting.
                        LuaDLL.lua_pushboolean(L, o);
                        return 1;
        	}
  		catch(Exception e)
  		{
  			return LuaDLL.toluaL_exception(L, e);
  		}
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
 	static int MusicIsLoading(IntPtr L)
        {
        	try
  		{
                        ToLua.CheckArgsCount(L, 1);
                        int _intStageId = (int)LuaDLL.luaL_checknumber(L, 1);
                        bool o = Helper.MusicIsLoading(_intStageId);
                        LuaDLL.lua_pushboolean(L, o);
                        return 1;
        	}
  		catch(Exception e)
  		{
  			return LuaDLL.toluaL_exception(L, e);
  		}
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
 	static int MusicLoad(IntPtr L)
        {
        	try
  		{
                        ToLua.CheckArgsCount(L, 3);
                        int _intStageId = (int)LuaDLL.luaL_checknumber(L, 1);
                        LuaFunction _process = ToLua.CheckLuaFunction(L, 2);
                        LuaFunction _onComplete = ToLua.CheckLuaFunction(L, 3);
                        // The boolean Helper returns becomes the Lua return value. Both functions
                        // are wrapped and handed to Helper before it returns.
                        bool o = Helper.MusicLoad(_intStageId,_process,_onComplete);
                        LuaDLL.lua_pushboolean(L, o);
                        return 1;
        	}
  		catch(Exception e)
  		{
  			return LuaDLL.toluaL_exception(L, e);
  		}
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
 	static int MusicPlayDefault(IntPtr L)
        {
        	try
  		{
        		// Missing trailing arguments default to offset 0, immediate true, seek 0.5, speed
        		// factor 0 and no completion callback.
        		int count = LuaDLL.lua_gettop(L);

        		if (count == 0)
        		{
                                Helper.MusicPlayDefault(0f,true,0.5f,0f,null);
        			return 0;
        		}
        		else if (count == 1)
        		{
                                float _offsetTime = (float)LuaDLL.luaL_checknumber(L, 1);
                                Helper.MusicPlayDefault(_offsetTime,true,0.5f,0f,null);
        			return 0;
        		}
        		else if (count == 2)
        		{
                                float _offsetTime = (float)LuaDLL.luaL_checknumber(L, 1);
                                bool _immediatelly = LuaDLL.luaL_checkboolean(L, 2);
                                // For example, Helper.MusicPlayDefault(1.0, false) becomes
                                // MusicPlayDefault(1.0, false, 0.5, 0, null).
                                Helper.MusicPlayDefault(_offsetTime,_immediatelly,0.5f,0f,null);
        			return 0;
        		}
        		else if (count == 3)
        		{
                                float _offsetTime = (float)LuaDLL.luaL_checknumber(L, 1);
                                bool _immediatelly = LuaDLL.luaL_checkboolean(L, 2);
                                float _seekTime = (float)LuaDLL.luaL_checknumber(L, 3);
                                Helper.MusicPlayDefault(_offsetTime,_immediatelly,_seekTime,0f,null);
        			return 0;
        		}
        		else if (count == 4)
        		{
                                float _offsetTime = (float)LuaDLL.luaL_checknumber(L, 1);
                                bool _immediatelly = LuaDLL.luaL_checkboolean(L, 2);
                                float _seekTime = (float)LuaDLL.luaL_checknumber(L, 3);
                                float _factorSpeed = (float)LuaDLL.luaL_checknumber(L, 4);
                                Helper.MusicPlayDefault(_offsetTime,_immediatelly,_seekTime,_factorSpeed,null);
        			return 0;
        		}
        		else if (count == 5)
        		{
                                float _offsetTime = (float)LuaDLL.luaL_checknumber(L, 1);
                                bool _immediatelly = LuaDLL.luaL_checkboolean(L, 2);
                                float _seekTime = (float)LuaDLL.luaL_checknumber(L, 3);
                                float _factorSpeed = (float)LuaDLL.luaL_checknumber(L, 4);
                                LuaFunction _onComplete = ToLua.CheckLuaFunction(L, 5);
                                // Only the five-argument form passes a completion callback. All
                                // shorter forms pass null.
                                Helper.MusicPlayDefault(_offsetTime,_immediatelly,_seekTime,_factorSpeed,_onComplete);
        			return 0;
        		}
        		// Reached with six or more arguments.
        		return LuaDLL.luaL_throw(L, "invalid arguments to method: BraveRix.Electric.Helper.MusicPlayDefault");
  		}
  		catch(Exception e)
  		{
  			return LuaDLL.toluaL_exception(L, e);
  		}
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
 	static int MusicPlay(IntPtr L)
        {
        	try
  		{
        		// Serves two C# overloads: one starts with a stage id, the other with two Lua
        		// functions followed by a stage id. Counts 1 and 2 reach only the id-first form,
        		// counts 3 to 6 can reach either, and counts 7 and 8 reach only the function-first
        		// form.
        		int count = LuaDLL.lua_gettop(L);

        		if (count == 1)
        		{
        			int _intStageId = (int)LuaDLL.luaL_checknumber(L, 1);
                                // Unlike MusicPlayDefault, immediate defaults to false here. The
                                // other defaults are seek 0.5, speed factor 0 and null callback.
                                Helper.MusicPlay(_intStageId,0f,false,0.5f,0f,null);
                                return 0;
        		}
        		else if (count == 2)
        		{
        			int _intStageId = (int)LuaDLL.luaL_checknumber(L, 1);
                                float _offsetTime = (float)LuaDLL.luaL_checknumber(L, 2);
                                Helper.MusicPlay(_intStageId,_offsetTime,false,0.5f,0f,null);
                                return 0;
        		}
        		else if (count == 3)
        		{
        			// CheckTypes tests the argument types starting at position 1 without raising
        			// an error, so a mismatch falls through to the next pattern. If neither
        			// pattern matches, control reaches the error at the end.
        			if (TypeChecker.CheckTypes<int, float, bool> (L, 1))
        			{
        				// The types were already verified, so plain conversions are used here
        				// instead of the raising check calls.
        				int _intStageId = (int)LuaDLL.lua_tonumber(L, 1);
					float _offsetTime = (float)LuaDLL.lua_tonumber(L, 2);
					bool _immediatelly = LuaDLL.lua_toboolean(L, 3);
                                        Helper.MusicPlay(_intStageId,_offsetTime,_immediatelly,0.5f,0f,null);
        				return 0;
        			}
        			else if (TypeChecker.CheckTypes<LuaFunction, LuaFunction, int> (L, 1))
        			{
                                        LuaFunction _process = ToLua.ToLuaFunction(L, 1);
					LuaFunction _onComplete = ToLua.ToLuaFunction(L, 2);
					int _intStageId = (int)LuaDLL.lua_tonumber(L, 3);
                                        // In the function-first form, the values after the stage
                                        // id default to offset 0, immediate false, seek 0.5, speed
                                        // factor 0 and null.
                                        Helper.MusicPlay(_process,_onComplete,_intStageId,0f,false,0.5f,0f,null);
        				return 0;
        			}
        		}
        		else if (count == 4)
        		{
        			// With four arguments, the id-first form reads the fourth as seek time, while
        			// the function-first form reads it as offset.
        			if (TypeChecker.CheckTypes<int, float, bool, float> (L, 1))
        			{
        				int _intStageId = (int)LuaDLL.lua_tonumber(L, 1);
					float _offsetTime = (float)LuaDLL.lua_tonumber(L, 2);
					bool _immediatelly = LuaDLL.lua_toboolean(L, 3);
					float _seekTime = (float)LuaDLL.lua_tonumber(L, 4);
                                        Helper.MusicPlay(_intStageId,_offsetTime,_immediatelly,_seekTime,0f,null);
        				return 0;
        			}
        			else if (TypeChecker.CheckTypes<LuaFunction, LuaFunction, int, float> (L, 1))
        			{
                                        LuaFunction _process = ToLua.ToLuaFunction(L, 1);
					LuaFunction _onComplete = ToLua.ToLuaFunction(L, 2);
					int _intStageId = (int)LuaDLL.lua_tonumber(L, 3);
					float _offsetTime = (float)LuaDLL.lua_tonumber(L, 4);
                                        Helper.MusicPlay(_process,_onComplete,_intStageId,_offsetTime,false,0.5f,0f,null);
        				return 0;
        			}
        		}
        		else if (count == 5)
        		{
        			// The fifth argument tells the forms apart. It is a float speed factor in the
        			// id-first form but a boolean immediate flag in the function-first form. For
        			// example, (1, 0, true, 0.5, 1) takes the first branch.
        			if (TypeChecker.CheckTypes<int, float, bool, float, float> (L, 1))
        			{
        				int _intStageId = (int)LuaDLL.lua_tonumber(L, 1);
					float _offsetTime = (float)LuaDLL.lua_tonumber(L, 2);
					bool _immediatelly = LuaDLL.lua_toboolean(L, 3);
					float _seekTime = (float)LuaDLL.lua_tonumber(L, 4);
					float _factorSpeed = (float)LuaDLL.lua_tonumber(L, 5);
                                        Helper.MusicPlay(_intStageId,_offsetTime,_immediatelly,_seekTime,_factorSpeed,null);
        				return 0;
        			}
        			else if (TypeChecker.CheckTypes<LuaFunction, LuaFunction, int, float, bool> (L, 1))
        			{
                                        LuaFunction _process = ToLua.ToLuaFunction(L, 1);
					LuaFunction _onComplete = ToLua.ToLuaFunction(L, 2);
					int _intStageId = (int)LuaDLL.lua_tonumber(L, 3);
					float _offsetTime = (float)LuaDLL.lua_tonumber(L, 4);
					bool _immediatelly = LuaDLL.lua_toboolean(L, 5);
                                        Helper.MusicPlay(_process,_onComplete,_intStageId,_offsetTime,_immediatelly,0.5f,0f,null);
        				return 0;
        			}
        		}
        		else if (count == 6)
        		{
        			// With six arguments, the id-first form ends with a completion function, while
        			// the function-first form's sixth argument is a seek time.
        			if (TypeChecker.CheckTypes<int, float, bool, float, float, LuaFunction> (L, 1))
        			{
        				int _intStageId = (int)LuaDLL.lua_tonumber(L, 1);
					float _offsetTime = (float)LuaDLL.lua_tonumber(L, 2);
					bool _immediatelly = LuaDLL.lua_toboolean(L, 3);
					float _seekTime = (float)LuaDLL.lua_tonumber(L, 4);
					float _factorSpeed = (float)LuaDLL.lua_tonumber(L, 5);
					LuaFunction _onComplete = ToLua.ToLuaFunction(L, 6);
                                        Helper.MusicPlay(_intStageId,_offsetTime,_immediatelly,_seekTime,_factorSpeed,_onComplete);
        				return 0;
        			}
        			else if (TypeChecker.CheckTypes<LuaFunction, LuaFunction, int, float, bool, float> (L, 1))
        			{
                                        LuaFunction _process = ToLua.ToLuaFunction(L, 1);
					LuaFunction _onComplete = ToLua.ToLuaFunction(L, 2);
					int _intStageId = (int)LuaDLL.lua_tonumber(L, 3);
					float _offsetTime = (float)LuaDLL.lua_tonumber(L, 4);
					bool _immediatelly = LuaDLL.lua_toboolean(L, 5);
					float _seekTime = (float)LuaDLL.lua_tonumber(L, 6);
                                        Helper.MusicPlay(_process,_onComplete,_intStageId,_offsetTime,_immediatelly,_seekTime,0f,null);
        				return 0;
        			}
        		}
        		else if (count == 7)
        		{
                                // Seven arguments are read only as the function-first form, with
                                // raising checks, so a mistyped argument here gives a type error
                                // rather than the generic message.
                                LuaFunction _process = ToLua.CheckLuaFunction(L, 1);
                                LuaFunction _onComplete = ToLua.CheckLuaFunction(L, 2);
                                int _intStageId = (int)LuaDLL.luaL_checknumber(L, 3);
                                float _offsetTime = (float)LuaDLL.luaL_checknumber(L, 4);
                                bool _immediatelly = LuaDLL.luaL_checkboolean(L, 5);
                                float _seekTime = (float)LuaDLL.luaL_checknumber(L, 6);
                                float _factorSpeed = (float)LuaDLL.luaL_checknumber(L, 7);
                                Helper.MusicPlay(_process,_onComplete,_intStageId,_offsetTime,_immediatelly,_seekTime,_factorSpeed,null);
                                return 0;
        		}
        		else if (count == 8)
        		{
                                LuaFunction _process = ToLua.CheckLuaFunction(L, 1);
                                LuaFunction _onComplete = ToLua.CheckLuaFunction(L, 2);
                                int _intStageId = (int)LuaDLL.luaL_checknumber(L, 3);
                                float _offsetTime = (float)LuaDLL.luaL_checknumber(L, 4);
                                bool _immediatelly = LuaDLL.luaL_checkboolean(L, 5);
                                float _seekTime = (float)LuaDLL.luaL_checknumber(L, 6);
                                float _factorSpeed = (float)LuaDLL.luaL_checknumber(L, 7);
                                // Only the eight-argument form supplies the final callback. Every
                                // other form passes null for it.
                                LuaFunction _completeFrame = ToLua.CheckLuaFunction(L, 8);
                                Helper.MusicPlay(_process,_onComplete,_intStageId,_offsetTime,_immediatelly,_seekTime,_factorSpeed,_completeFrame);
                                return 0;
        		}
        		// Reached with zero arguments, more than eight, or counts 3 to 6 where neither
        		// type pattern matched.
        		return LuaDLL.luaL_throw(L, "invalid arguments to method: BraveRix.Electric.Helper.MusicPlay");
  		}
  		catch(Exception e)
  		{
  			return LuaDLL.toluaL_exception(L, e);
  		}
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
 	static int MusicStop(IntPtr L)
        {
        	try
  		{
        		int count = LuaDLL.lua_gettop(L);

        		if (count == 1)
        		{
                                // MusicStop needs at least the completion function. The defaults
                                // are immediate true and 1.5 for the third value.
                                LuaFunction _onComplete = ToLua.CheckLuaFunction(L, 1);
                                Helper.MusicStop(_onComplete,true,1.5f);
        			return 0;
        		}
        		else if (count == 2)
        		{
                                LuaFunction _onComplete = ToLua.CheckLuaFunction(L, 1);
                                bool _immediatelly = LuaDLL.luaL_checkboolean(L, 2);
                                Helper.MusicStop(_onComplete,_immediatelly,1.5f);
        			return 0;
        		}
        		else if (count == 3)
        		{
                                LuaFunction _onComplete = ToLua.CheckLuaFunction(L, 1);
                                bool _immediatelly = LuaDLL.luaL_checkboolean(L, 2);
                                float _offsetTime = (float)LuaDLL.luaL_checknumber(L, 3);
                                Helper.MusicStop(_onComplete,_immediatelly,_offsetTime);
        			return 0;
        		}
        		// Reached with no arguments or with more than three.
        		return LuaDLL.luaL_throw(L, "invalid arguments to method: BraveRix.Electric.Helper.MusicStop");
  		}
  		catch(Exception e)
  		{
  			return LuaDLL.toluaL_exception(L, e);
  		}
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
 	static int MusicPause(IntPtr L)
        {
        	try
  		{
                        ToLua.CheckArgsCount(L, 1);
                        // Exactly one argument, read as a boolean, is passed on unchanged.
                        bool _value = LuaDLL.luaL_checkboolean( L,1 );
                        Helper.MusicPause(_value);
        		return 0;
        	}
  		catch(Exception e)
  		{
  			return LuaDLL.toluaL_exception(L, e);
  		}
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
 	static int MusicSetPitch(IntPtr L)
        {
        	try
  		{
        		int count = LuaDLL.lua_gettop(L);

        		if (count == 1)
        		{
                                float _value = (float)LuaDLL.luaL_checknumber(L, 1);
                                // Duration defaults to 0 with no callback. For example,
                                // Helper.MusicSetPitch(1.2) becomes MusicSetPitch(1.2, 0, null).
                                Helper.MusicSetPitch(_value,0f,null);
        			return 0;
        		}
        		else if (count == 2)
        		{
                                float _value = (float)LuaDLL.luaL_checknumber(L, 1);
                                float _duration = (float)LuaDLL.luaL_checknumber(L, 2);
                                Helper.MusicSetPitch(_value,_duration,null);
        			return 0;
        		}
        		else if (count == 3)
        		{
                                float _value = (float)LuaDLL.luaL_checknumber(L, 1);
                                float _duration = (float)LuaDLL.luaL_checknumber(L, 2);
                                LuaFunction _onComplete = ToLua.CheckLuaFunction(L, 3);
                                Helper.MusicSetPitch(_value,_duration,_onComplete);
        			return 0;
        		}
        		// Reached with no arguments or with more than three.
        		return LuaDLL.luaL_throw(L, "invalid arguments to method: BraveRix.Electric.Helper.MusicSetPitch");
  		}
  		catch(Exception e)
  		{
  			return LuaDLL.toluaL_exception(L, e);
  		}
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
 	static int get_characterTrans(IntPtr L)
        {
        	try
  		{
                        // Reads Helper.characterTrans each time Lua reads the field, so Lua sees
                        // the current value rather than one captured at registration. One value is
                        // pushed.
                        ToLua.PushSealed(L, Helper.characterTrans);
                        return 1;
        	}
  		catch(Exception e)
  		{
  			return LuaDLL.toluaL_exception(L, e);
  		}
        }

}

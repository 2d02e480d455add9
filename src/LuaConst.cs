/*
 * Holds static settings for Lua loading: a resource directory under Unity's persistent data path,
 * a debugger subfolder, and two debugging flags defaulting off.
 */
using UnityEngine;
using LuaInterface;

/// <summary>
/// lua代码加载路径，c#打包成dll供外面加载底层
/// </summary>
public static class LuaConst
{
    public static string luaResDir = Application.persistentDataPath;
    public static string zbsDir = luaResDir + "/mobdebug/";                  //ZeroBraneStudio目录
    public static bool openLuaSocket = false;                               //是否打开Lua Socket库，用于Lua端Hotfix
    public static bool openLuaDebugger = false;                          //是否连接断点调试器(需要断点调试的情况在打开)
}

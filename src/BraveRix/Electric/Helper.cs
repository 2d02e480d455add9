using System;
using LuaInterface;
using UnityEngine;

namespace BraveRix.Electric
{
    /// <summary>
    /// Static front of the Electric game for Lua (BraveRix_Electric_HelperWrap).
    /// </summary>
    public static class Helper
    {
        public static Transform characterTrans { get { throw new NotImplementedException(); } }

        public static void EnableEasyTouch(bool value) { throw new NotImplementedException(); }
        public static void EnablePlayerTouch(bool value, bool isEasyTouch) { throw new NotImplementedException(); }
        public static void PlayerAttachLua(LuaTable listener) { throw new NotImplementedException(); }
        public static void PlayerDeattachLua() { throw new NotImplementedException(); }
        public static void GamePause() { throw new NotImplementedException(); }
        public static void GameResume() { throw new NotImplementedException(); }
        public static void Unload() { throw new NotImplementedException(); }
        public static void LoadConfigs(string musicInfoRoot, string stageInfoRoot, LuaFunction complete) { throw new NotImplementedException(); }
        public static void LoadStage(string bundlesFolder, int stageId, string prefabName, string bundleName, LuaFunction complete) { throw new NotImplementedException(); }
        public static void DestroyStage() { throw new NotImplementedException(); }
        public static uint MusicAddListener(LuaFunction onsetHandler, LuaFunction electricEventHandler) { throw new NotImplementedException(); }
        public static void MusicRemoveListener(uint id) { throw new NotImplementedException(); }
        public static void MusicSetOnsetConfig(float rank, float minStrength, float maxStrength) { throw new NotImplementedException(); }
        public static bool MusicHasLocalCache(int stageId) { throw new NotImplementedException(); }
        public static bool MusicIsLoading(int stageId) { throw new NotImplementedException(); }
        public static bool MusicLoad(int stageId, LuaFunction process, LuaFunction onComplete) { throw new NotImplementedException(); }
        public static void MusicPlay(int stageId, float offsetTime, bool immediately, float seekTime, float factorSpeed, LuaFunction completeFrame) { throw new NotImplementedException(); }
        public static void MusicPlay(LuaFunction process, LuaFunction onComplete, int stageId, float offsetTime, bool immediately, float seekTime, float factorSpeed, LuaFunction completeFrame) { throw new NotImplementedException(); }
        public static void MusicPlayDefault(float offsetTime, bool immediately, float seekTime, float factorSpeed, LuaFunction completeFrame) { throw new NotImplementedException(); }
        public static void MusicStop(LuaFunction onComplete, bool immediately, float fadeTime) { throw new NotImplementedException(); }
        public static void MusicPause(bool pause) { throw new NotImplementedException(); }
        public static void MusicSetPitch(float pitch, float duration, LuaFunction onComplete) { throw new NotImplementedException(); }
    }
}

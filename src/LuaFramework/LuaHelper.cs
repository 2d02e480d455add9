using System.Collections.Generic;
using UnityEngine;

namespace LuaFramework
{
	/// <summary>
	/// The managers of each game, made on first request and kept across scenes: GameObjects
	/// "ResourceManager_&lt;game&gt;" and "AudioManager_&lt;game&gt;" (the audio manager initialised with the
	/// game's resource manager). A destroyed manager is made again on the next request.
	/// </summary>
	public static class LuaHelper
	{
		static readonly Dictionary<string, AudioManager> mAudioManagers = new Dictionary<string, AudioManager>();
		static readonly Dictionary<string, ResourceManager> mResourceManagers = new Dictionary<string, ResourceManager>();

		public static ResourceManager GetResourceManager(string game)
		{
			ResourceManager manager;
			if (!mResourceManagers.TryGetValue(game, out manager) || manager == null)
			{
				GameObject go = new GameObject("ResourceManager_" + game);
				Object.DontDestroyOnLoad(go);
				manager = go.AddComponent<ResourceManager>();
				manager.Initialize(game);
				mResourceManagers[game] = manager;
			}
			return manager;
		}

		public static AudioManager GetAudioManager(string game)
		{
			AudioManager manager;
			if (!mAudioManagers.TryGetValue(game, out manager) || manager == null)
			{
				GameObject go = new GameObject("AudioManager_" + game);
				Object.DontDestroyOnLoad(go);
				manager = go.AddComponent<AudioManager>();
				manager.Initialize(GetResourceManager(game));
				mAudioManagers[game] = manager;
			}
			return manager;
		}
	}
}

-- The audio Lua API (LuaFramework_AudioManagerWrap). The example host sets the global `am` to
-- LuaHelper.GetAudioManager("Electric") (clips: StreamingAssets/Electric/Audio/*.wav), runs this
-- file, steps two seconds of frames, then calls after().

-- switches and volumes are static: called with a dot
AudioManager.SetMusicSwitchState(false)
print("music switch:", AudioManager.GetMusicSwitchState())
AudioManager.SetMusicSwitchState(true)
AudioManager.SetMusicVolume(0.5)
AudioManager.SetSoundVolume(0.25)
print("volumes:", AudioManager.GetMusicVolume(), AudioManager.GetSoundVolume())

-- instance members: called with a colon; each play returns an id at once
local first = am:PlayMusic("Audio", "bgm", true)
print("music id:", first, "GetMusicID:", am:GetMusicID())
music = am:PlayMusic("Audio", "bgm", true)     -- stops the first: one music channel
print("second music id:", music, "GetMusicID:", am:GetMusicID())
local a, b = am:PlaySound("Audio", "hit"), am:PlaySound("Audio", "hit")
print("sound ids:", a, b)
am:StopByPrefix("hi")                           -- stops both sounds
am:FadeOut(music, 0, 1)                         -- volume factor to 0 over one second of frames

-- wrong argument counts are Lua errors
print(pcall(am.PlayMusic, am))
print(pcall(am.FadeOut, am, music))
print("am == am:", am == am, tostring(am))

function after()
	print("after the fade, GetMusicID:", am:GetMusicID())
	am:Stop("bgm")
	print("after Stop(\"bgm\"), GetMusicID:", am:GetMusicID())
	am:PlaySound("Audio", "hit")
	am:StopAll()
	print("StopAll done")
end

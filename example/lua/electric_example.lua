-- The Electric game's Lua API (static library Helper) on the sample data in
-- StreamingAssets/Electric: Configs/, Music/, Bundles/ (paths relative to that game folder).
-- Run from the repo root: dotnet run --project example -- lua example/lua/electric_example.lua
-- The host runs this file, steps 2 s of frames, calls after(), steps 2 s more, calls finish().
-- On a fresh persistent-data folder (PERSISTENT_DATA=$(mktemp -d)) the first cache check is false.

local function onset(type, time, rank, strength)
	print(string.format("onset %s at %.2f rank %d strength %g", type, time, rank, strength))
end

local function beat(index, time, bpm)
	print(string.format("beat %d at %.2f (%g bpm)", index, time, bpm))
end

local function progress(p)
	print("  progress " .. p)
end

local player = {}
function player:OnTouch(phase, x, y, finger)
	print(string.format("touch %s at %g,%g (finger %d)", phase, x, y, finger))
end

local listenerId

local function playStage1()
	-- Only onsets of rank >= 5 or strength in [20, 30] pass this filter.
	Helper.MusicSetOnsetConfig(5, 20, 30)
	listenerId = Helper.MusicAddListener(onset, beat)
	print(string.format("listener id %d", listenerId))
	Helper.MusicPlay(1)
	print("MusicPlay(1) called")
end

local function loadQueue()
	-- A second load while one runs: MusicController keeps only the newest request.
	print("MusicLoad(2) -> " .. tostring(Helper.MusicLoad(2, progress, function() print("stage 2 loaded") end)))
	print("MusicLoad(1) -> " .. tostring(Helper.MusicLoad(1, progress, function()
		print("stage 1 loaded again (the newest request)")
		playStage1()
	end)))
	print("MusicIsLoading(2) " .. tostring(Helper.MusicIsLoading(2)) .. ", MusicIsLoading(1) " .. tostring(Helper.MusicIsLoading(1)))
end

Helper.LoadConfigs("Configs", "Configs", function()
	print("configs loaded")
	print("MusicHasLocalCache(1) " .. tostring(Helper.MusicHasLocalCache(1)))
	print("MusicLoad(99) -> " .. tostring(Helper.MusicLoad(99, progress, function() end)))
	print("MusicLoad(1) -> " .. tostring(Helper.MusicLoad(1, progress, function()
		print("stage 1 loaded")
		print("MusicHasLocalCache(1) " .. tostring(Helper.MusicHasLocalCache(1)))
		loadQueue()
	end)))
	print("MusicIsLoading(1) " .. tostring(Helper.MusicIsLoading(1)))
end)

Helper.LoadStage("Bundles", 1, "Stage1", "stage1.bundle", function()
	print("stage loaded, characterTrans " .. tostring(Helper.characterTrans))
end)

local ok, err = pcall(Helper.MusicLoad, "one")
print("wrong arguments: " .. tostring(err))
ok, err = pcall(Helper.MusicStop)
print("wrong arguments: " .. tostring(err))

function after()
	Helper.MusicPause(true)
	print("paused")
	Helper.MusicPause(false)
	print("resumed")
	Helper.MusicSetPitch(1.5, 0.5, function(p)
		if p < 1.5 then return end
		print("pitch " .. p)
		if not listenerId then return end
		Helper.MusicRemoveListener(listenerId)
		print("listener removed; playing again from 0 (no more beats printed)")
		Helper.MusicPlayDefault(0)
		Helper.MusicStop(function() print("music stopped") end, true, 0.5)
	end)

	Helper.PlayerAttachLua(player)
	if touch then
		touch(0, 10, 20, "Began")		-- player touch is off: not delivered
		Helper.EnablePlayerTouch(true, true)
		Helper.EnableEasyTouch(false)
		touch(0, 11, 21, "Moved")		-- EasyTouch is off: not delivered
		Helper.EnableEasyTouch(true)
		touch(0, 12, 22, "Ended")		-- delivered
	else
		print("(the host feeds no touches)")
	end

	Helper.GamePause()
	print("game paused")
	Helper.GameResume()
	print("game resumed")
end

function finish()
	Helper.DestroyStage()
	print("stage destroyed, characterTrans " .. tostring(Helper.characterTrans))
	Helper.Unload()
	print("unloaded")
end

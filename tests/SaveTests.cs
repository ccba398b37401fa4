// Saves written, uploaded and loaded back; debug reset and read-only mode.
using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using GalraLio.MyGym.Core;
using GalraLio.MyGym.Core.Strange;
using GalraLio.MyGym.Core.Strange.Commands.Dbg;
using GalraLio.MyGym.Logic.Core;
using GalraLio.MyGym.Logic.Core.Saves;
using GalraLio.MyGym.Logic.Core.Saves.Conflicts;
using GalraLio.MyGym.Logic.Core.Saves.Data;
using GalraLio.MyGym.Logic.Core.Structures;
using GalraLio.MyGym.Logic.Facades;
using UnityEngine;
using Xunit;

/// <summary>
/// Plays a new game against a local game server until one wheel view is both in the local save file
/// and uploaded. From that state it checks that the save reloads, that a conflict picks the newer
/// save, and that the debug reset wipes the device and, when asked, the server. It also checks that
/// read-only debug mode loads a chosen player's data and writes nothing. PlayAndSave is the shared
/// first step, and its out cid names the player whose files and uploads the tests then inspect. The
/// debug settings are a loaded asset that outlives a test, so tests that change them put them back
/// in finally blocks.
/// </summary>
public class SaveTests
{
	static byte[] Await(Task<byte[]> task)
	{
		// The game only moves when frames are run, so frames are pumped until the task is done;
		// reading Result after that does not block.
		GameRun.RunUntil(() => task.IsCompleted);
		return task.Result;
	}

	/// <summary>A new player's game after a wheel ad view, run until the save holding it is written and uploaded.</summary>
	static GameContextView PlayAndSave(string url, out string cid)
	{
		// The wheel view is counted once the game has started, so that the save written afterwards
		// carries viewsMade 1.
		var view = GameRun.Start(url);
		Assert.True(GameRun.RunUntil(() => view.Binder.GetInstance<Game>().HasStarted));
		view.Binder.GetInstance<LogicWheelOfFortune>().IncViews();

		var id = cid = view.Binder.GetInstance<LocallySavedData>().ClientId;
		var local = Path.Combine(Application.persistentDataPath, id + ".save");
		var pipeline = view.Binder.GetInstance<SavePipeline>();
		var online = view.Binder.GetInstance<ISaveIoWorker>("Online");
		// Returns -1 when there are no bytes, which is the case while nothing has been uploaded
		// yet, so the wait below keeps polling instead of failing on a null save.
		int Views(byte[] raw) => raw == null ? -1 : (int)pipeline.FromBytes(raw).Components["WheelOfFortuneData"]["viewsMade"];
		// The wait needs both copies: the local file appears before the upload, and either one
		// alone could still hold an older count.
		Assert.True(GameRun.RunUntil(() => File.Exists(local) && Views(File.ReadAllBytes(local)) == 1 && Views(Await(online.Read(id))) == 1));
		return view;
	}

	[Fact]
	public void WheelViewIsWrittenUploadedAndLoadedBack()
	{
		using var server = GameServer.Start(GameRun.FreePort());
		PlayAndSave(server.Url, out var cid);
		var local = Path.Combine(Application.persistentDataPath, cid + ".save");
		// The local file is not plain text, since the component name cannot be found when its
		// bytes are read as UTF-8, while the unpacked JSON file beside it shows the count in
		// readable form.
		Assert.DoesNotContain("WheelOfFortuneData", Encoding.UTF8.GetString(File.ReadAllBytes(local)));
		Assert.Contains("\"viewsMade\": 1", File.ReadAllText(Path.Combine(Application.persistentDataPath, "savefile.unpacked.json")));

		// Without the local file the restart loads the uploaded save.
		File.Delete(local);
		// With no local file, IsFirstSession being false and a count of 1 can only come from the
		// uploaded save.
		var view = GameRun.Restart();
		var game = view.Binder.GetInstance<Game>();
		Assert.True(GameRun.RunUntil(() => game.HasStarted));
		Assert.False(game.IsFirstSession);
		Assert.Equal(1, view.Binder.GetInstance<LogicWheelOfFortune>().ViewsMade);
	}

	[Theory]
	[InlineData(1, 2, "remote")]
	[InlineData(1, 1, "local")]
	[InlineData(1, null, "local")]
	public void LatestSaveWinsTheConflict(int? localMinute, int? remoteMinute, string expected)
	{
		// A null minute means that side has no save. Otherwise only the header timestamp is set,
		// and the minute is the only thing that differs between the two sides.
		SaveFile At(int? minute) => minute == null ? null
			: new SaveFile { Header = new SaveHeader { SaveTimestamp = new SaveTimestamp { UtcTime = new DateTime(2024, 1, 1, 0, minute.Value, 0) } } };
		var local = At(localMinute);
		var remote = At(remoteMinute);

		// Assert.Same checks which instance is returned. Minute 1 against 2 gives the remote save;
		// equal minutes keep the local one, so a tie goes to local; with no remote save the local
		// one is returned.
		Assert.Same(expected == "local" ? local : remote, new LatestSaveConflictSolver().Solve(local, remote));
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void ResetAccountWipesTheDeviceAndQuits(bool deleteFromServer)
	{
		using var server = GameServer.Start(GameRun.FreePort());
		var view = PlayAndSave(server.Url, out var cid);
		var data = Application.persistentDataPath;
		// On a device the cache folder is beside the data folder, not in it.
		EngineHost.SetPaths(null, data + "-cache");
		var cache = Application.temporaryCachePath;

		// Runs the debug reset command with the flag that says whether the uploaded save is
		// deleted as well.
		GameRun.Execute<ResetAccountCommand, bool>(view, deleteFromServer);

		Assert.True(GameRun.RunUntil(() => EngineHost.QuitRequested));
		Assert.False(Directory.Exists(data));
		Assert.False(Directory.Exists(cache));
		// Reading the uploaded save gives null only when the reset also deleted it from the
		// server; otherwise the save from PlayAndSave is still there.
		Assert.Equal(deleteFromServer, Await(view.Binder.GetInstance<ISaveIoWorker>("Online").Read(cid)) == null);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public async Task ReadOnlyModeLoadsThatPlayersDataAndWritesNothing(bool byClientId)
	{
		using var server = GameServer.Start(GameRun.FreePort());
		PlayAndSave(server.Url, out var cid);
		// This is the asset the game reads at start. Values set on it here stay in place until the
		// finally block clears them.
		var debug = Resources.Load<DebugSettingsData>("Settings/DebugSettingsData");
		try
		{
			if (byClientId) debug.ClientId = cid;
			else debug.ProfileId = "1"; // the server stand-in's first profile: that player
			// A second start, which picks up the debug id set above and loads that player instead
			// of a new one.
			var view = GameRun.Start(server.Url);
			var game = view.Binder.GetInstance<Game>();
			Assert.True(GameRun.RunUntil(() => game.HasStarted));
			Assert.True(game.IsReadOnly);
			Assert.Equal(1, view.Binder.GetInstance<LogicWheelOfFortune>().ViewsMade);
			// Read-only mode takes on the chosen player's client id as well as their data.
			Assert.Equal(cid, view.Binder.GetInstance<LocallySavedData>().ClientId);
			Assert.IsType<RemoteOnlyConflictSolver>(view.Binder.GetInstance<IAutoConflictSolver>());

			var transaction = new Transaction();
			// The write signal still reports success (its completion is already finished and
			// true), yet no file whose name contains "save" appears in the data folder.
			view.Binder.GetInstance<WriteSaveSignal>().Dispatch(new SaveData { Result = new SaveFile() }, transaction);
			Assert.True(transaction.Completion.IsCompleted);
			Assert.True(await transaction.Completion);
			Assert.Empty(Directory.GetFiles(Application.persistentDataPath, "*save*"));
		}
		finally
		{
			// The chained assignment clears both ids, so later starts go through the normal path
			// again.
			debug.ClientId = debug.ProfileId = "";
		}
	}

	[Fact]
	public void UnknownProfileHoldsTheStartup()
	{
		using var server = GameServer.Start(GameRun.FreePort());
		var debug = Resources.Load<DebugSettingsData>("Settings/DebugSettingsData");
		// No profile with this id exists on the server, so turning it into a client id fails.
		debug.ProfileId = "7";
		try
		{
			var view = GameRun.Start(server.Url);
			// Only the error is logged. The next line shows that startup waits and does not carry
			// on without a player.
			Assert.True(GameRun.RunUntil(() => GameRun.Logged("Error while converting Pid to Cid")));
			// The second argument bounds the wait, and false means the game has still not started
			// when it runs out.
			Assert.False(GameRun.RunUntil(() => view.Binder.GetInstance<Game>().HasStarted, 2));
		}
		finally
		{
			debug.ProfileId = "";
		}
	}
}

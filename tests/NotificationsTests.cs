// Local notifications are scheduled on pause and cleared on resume.
using System;
using System.IO;
using System.Linq;
using GalraLio.MyGym.Core.Strange;
using GalraLio.MyGym.Data;
using GalraLio.MyGym.Logic.Core;
using GalraLio.MyGym.Logic.Core.Saves;
using GalraLio.MyGym.Presentation.Facades;
using UnifiedNotifications;
using UnityEngine;
using Xunit;

/// <summary>
/// Checks which local notifications the game schedules when the application pauses, and that
/// resuming or restarting clears them. StartWithSave writes a save built from JSON fragments and
/// restarts the game on it. At, Timer, Visitor and Sportsman build those fragments, with end times
/// relative to now. FireDates reads the scheduled notifications of one id, sorted by date, and
/// AssertFires compares them one by one with expected minutes from now.
/// </summary>
public class NotificationsTests
{
	/// <summary>Starts a first session, puts a save holding the given components in its place and
	/// starts a second session on it.</summary>
	static GameContextView StartWithSave(GameServer server, string components)
	{
		var view = GameRun.Start(server.Url);
		// The save path comes from the first session's client id.
		var path = Path.Combine(Application.persistentDataPath, view.Binder.GetInstance<LocallySavedData>().ClientId + ".save");
		// Waits for the game to start before overwriting the save.
		Assert.True(GameRun.RunUntil(() => view.Binder.GetInstance<Game>().HasStarted));
		var json = "{\"header\":{\"timestamp\":{\"utc\":\"" + At(0) + "\"}},\"components\":{" + components + "}}";
		// The game's own save pipeline packs the JSON, so the restarted session loads it as a real
		// save.
		File.WriteAllBytes(path, view.Binder.GetInstance<SavePipeline>().Packer.Pack(json));
		view = GameRun.Restart();
		Assert.True(GameRun.RunUntil(() => GameRun.Logged("Splash hidden.")), string.Join("\n", GameRun.Log));
		return view;
	}

	/// <summary>
	/// Round-trip "o" format, the UTC form used for every time in the save.
	/// </summary>
	static string At(double minutes) => DateTime.UtcNow.AddMinutes(minutes).ToString("o");

	/// <summary>
	/// left is the minutes in seconds and total is twice that; e.g. Timer(5) gives total 600 and
	/// left 300, which fires 5 minutes from now.
	/// </summary>
	static string Timer(double minutes) => "{\"total\":" + minutes * 120 + ",\"left\":" + minutes * 60 + "}";

	static DateTime[] FireDates(string id) =>
		UnifiedNotificationsService.Scheduled.Where(n => n.id == id).Select(n => n.fireDate).OrderBy(d => d).ToArray();

	static void AssertFires(string id, params double[] minutes)
	{
		var dates = FireDates(id);
		// The counts must match before dates are compared.
		Assert.True(minutes.Length == dates.Length, $"'{id}': {dates.Length} scheduled");
		for (var i = 0; i < minutes.Length; i++)
			Assert.InRange((dates[i] - DateTime.UtcNow.AddMinutes(minutes[i])).TotalSeconds, -10, 10);
	}

	[Fact]
	public void PauseSchedulesThePendingRemindersOfTheSaveAndResumeClearsThem()
	{
		using var server = GameServer.Start(GameRun.FreePort());
		// Each source has one pending end: visitor at 10 min, assembly at 20, daily quest at 30,
		// Protein timer at 5, sportsman at 40, sport club unlock at 120 and juice cafe unlock at
		// 60.
		StartWithSave(server,
			"\"RoomsData\":{\"rooms\":[{\"type\":\"FitnessRoom\",\"expandLevel\":1},{\"type\":\"SportClub\",\"expandLevel\":1,\"expandEnd\":\"" + At(120) + "\"}," +
			"{\"type\":\"JuiceCafe\",\"expandLevel\":0,\"expandEnd\":\"" + At(60) + "\"}]}," +
			"\"PersonsData\":{\"persons\":[" + Visitor(1, 10) + "]}," +
			"\"EquipmentData\":{\"equipment\":[{\"id\":1,\"estateType\":1,\"room\":\"FitnessRoom\",\"state\":\"Assembling\",\"assemblyEnd\":\"" + At(20) + "\"}]}," +
			"\"QuestsData\":{\"daily\":{\"quests\":[{\"timer\":" + Timer(30) + "}]}}," +
			"\"Shops\":{\"shops\":{\"Default\":{\"timers\":{\"Protein\":" + Timer(5) + "}}}}," +
			"\"SportsmenData\":{\"members\":[" + Sportsman(2, 40, "Amateur") + "]}," +
			"\"LaneQuestData\":{\"current\":{\"state\":\"ProgressAccumulation\",\"timer\":" + Timer(300) + ",\"progressSeconds\":86400,\"cooldownSeconds\":14400}}");

		EngineHost.SendApplicationPause(true);
		AssertFires("1", 10);
		AssertFires("2", 20);
		AssertFires("3", 30);
		AssertFires("4", 5);
		AssertFires("5", 40);
		AssertFires("7", 180);
		AssertFires("9", 120);
		AssertFires("10", 60);
		// Id 13 fires after 1, 3 and 7 days; with the eight single reminders that makes 11.
		AssertFires("13", 1440, 3 * 1440, 7 * 1440);
		Assert.Equal(11, UnifiedNotificationsService.Scheduled.Count);
		var sportsmen = UnifiedNotificationsService.Scheduled.Single(n => n.id == "5");
		Assert.Equal("Training over / Your Amateur finished training.", sportsmen.title + " / " + sportsmen.message);
		Assert.Equal("Sport club hall 1 is open!", UnifiedNotificationsService.Scheduled.Single(n => n.id == "9").message);
		Assert.Equal("Juice bar is open!", UnifiedNotificationsService.Scheduled.Single(n => n.id == "10").message);

		// Resuming removes every scheduled notification.
		EngineHost.SendApplicationPause(false);
		Assert.Empty(UnifiedNotificationsService.Scheduled);

		// A new session starts with none, whatever an earlier one left.
		EngineHost.SendApplicationPause(true);
		// The pause before the restart schedules again; the new session clears them.
		GameRun.Restart();
		Assert.Empty(UnifiedNotificationsService.Scheduled);
	}

	[Fact]
	public void EachSourceRemindsOnceAtItsLatestEnd()
	{
		using var server = GameServer.Start(GameRun.FreePort());
		// Sources now have several pending ends, one already in the past: the visitor at -5
		// minutes.
		StartWithSave(server,
			"\"RoomsData\":{\"rooms\":[{\"type\":\"FitnessRoom\",\"expandLevel\":1},{\"type\":\"JuiceCafe\",\"expandLevel\":1}]}," +
			"\"PersonsData\":{\"persons\":[" + Visitor(1, 30) + "," + Visitor(2, 90) + "," + Visitor(3, -5) + "]}," +
			"\"EquipmentData\":{\"equipment\":[{\"id\":1,\"estateType\":1,\"state\":\"Assembling\",\"assemblyEnd\":\"" + At(50) + "\"}," +
			"{\"id\":2,\"estateType\":2,\"state\":\"Assembling\",\"assemblyEnd\":\"" + At(20) + "\"}]}," +
			"\"QuestsData\":{\"daily\":{\"quests\":[{\"timer\":" + Timer(40) + "},{\"timer\":" + Timer(70) + "}]}}," +
			"\"Shops\":{\"shops\":{\"Default\":{\"timers\":{\"Protein\":" + Timer(25) + ",\"Vitamins\":" + Timer(15) + "}}}}," +
			"\"SportsmenData\":{\"members\":[" + Sportsman(4, 80, "Champion") + "," + Sportsman(5, 10, "Beginner") + "]}," +
			"\"JuiceBarData\":{\"orders\":[{\"juice\":\"OrangeJuice\",\"time\":" + Timer(35) + "},{\"juice\":\"AppleJuice\",\"time\":" + Timer(45) + "}]}");

		EngineHost.SendApplicationPause(true);
		// Visitors end at 30, 90 and -5 minutes; a single reminder fires at 90, the latest.
		AssertFires("1", 90);
		AssertFires("2", 50);
		AssertFires("3", 70);
		AssertFires("4", 25);
		// Of 80 and 10 minutes the later sportsman wins, so the message names the Champion.
		AssertFires("5", 80);
		Assert.Equal("Your Champion finished training.", UnifiedNotificationsService.Scheduled.Single(n => n.id == "5").message);
		// Juice orders ending at 35 and 45 give one reminder at 45.
		AssertFires("11", 45);
	}

	static string Visitor(int id, double minutes) =>
		"{\"$type\":\"GalraLio.MyGym.Logic.Persons.PersonVisitor, GalraLio.MyGym\",\"id\":" + id + ",\"state\":\"Workout\",\"exerciseEnd\":\"" + At(minutes) + "\"}";

	static string Sportsman(int id, double minutes, string type) =>
		"{\"id\":" + id + ",\"state\":\"Workout\",\"exerciseEnd\":\"" + At(minutes) + "\",\"type\":\"" + type + "\"}";

	[Fact]
	public void DailyActiveRemindsAfterEachPositiveNumberOfDays()
	{
		using var server = GameServer.Start(GameRun.FreePort());
		GameRun.Start(server.Url);
		Assert.True(GameRun.RunUntil(() => GameRun.Logged("Splash hidden.")));
		var notifications = DataTables.instance.balanceData.Notifications;
		var shipped = notifications.dailyActiveRemainderDays;
		// 0 and -1 are skipped, so only days 2 and 5 are scheduled.
		notifications.dailyActiveRemainderDays = new[] { 2, 0, -1, 5 };
		try
		{
			EngineHost.SendApplicationPause(true);
		}
		finally
		{
			// The shipped days are put back for any later code that reads them.
			notifications.dailyActiveRemainderDays = shipped;
		}
		AssertFires("13", 2 * 1440, 5 * 1440);
	}

	[Fact]
	public void FireDatesInsideTheDeadZoneAreIgnored()
	{
		using var server = GameServer.Start(GameRun.FreePort());
		GameRun.Start(server.Url);
		Assert.True(GameRun.RunUntil(() => GameRun.Logged("Splash hidden.")));

		// The scene's dead zone is a minute.
		PresentationNotifications.Instance.SetNotification("DailyQuest", DateTime.UtcNow.AddSeconds(50), true);
		// 50 s is inside the dead zone: nothing is scheduled under id 3, and the reason is logged.
		Assert.Empty(FireDates("3"));
		Assert.True(GameRun.Logged("Fire date of notification 'DailyQuest' is too soon"));
		PresentationNotifications.Instance.SetNotification("DailyQuest", DateTime.UtcNow.AddSeconds(70), true);
		// 70 s is past the dead zone, so it is scheduled.
		Assert.Single(FireDates("3"));
	}

	[Fact]
	public void UnknownNamesLogAnErrorAndChangeNothing()
	{
		using var server = GameServer.Start(GameRun.FreePort());
		GameRun.Start(server.Url);
		Assert.True(GameRun.RunUntil(() => GameRun.Logged("Splash hidden.")));
		// A known reminder is scheduled first, to show the unknown name leaves it in place.
		PresentationNotifications.Instance.SetNotification("DailyQuest", DateTime.UtcNow.AddHours(1), true);

		PresentationNotifications.Instance.SetNotification("NoSuchReminder", DateTime.UtcNow.AddHours(2), true);
		PresentationNotifications.Instance.CancelLocalNotification("NoSuchReminder", true, true);
		Assert.Single(UnifiedNotificationsService.Scheduled);
		// Both the set and the cancel of the unknown name log the error, and DailyQuest stays the
		// only one scheduled.
		lock (GameRun.Log) Assert.Equal(2, GameRun.Log.Count(line => line.Contains("Unknown notification description 'NoSuchReminder'.")));
	}
}

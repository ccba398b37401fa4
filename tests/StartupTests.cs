// The start. The real context and the Player's scene run the startup sequence.
using GalraLio.MyGym.Data;
using GalraLio.MyGym.Logic.Core;
using GalraLio.MyGym.View.UI;
using UnityEngine;
using Xunit;

/// <summary>
/// Starts the game with the server up, down, or in maintenance, and reads the log and the confirm
/// window to follow startup. With the server up, the logged steps must come in a fixed order and no
/// dialog appears. With the server down, a dialog holds startup until its button is clicked. During
/// maintenance, the dialog shows the server's message, and quitting ends the run before the game
/// starts.
/// </summary>
public class StartupTests
{
	[Fact]
	public void StartupReachesGameStartedInOrderWithServerUp()
	{
		using var server = GameServer.Start(GameRun.FreePort());
		var view = GameRun.Start(server.Url);
		var game = view.Binder.GetInstance<Game>();

		// The second argument prints the whole log if the wait fails, so the missing step can be
		// seen.
		Assert.True(GameRun.RunUntil(() => GameRun.Logged("Splash hidden.")), string.Join("\n", GameRun.Log));
		Assert.True(game.HasStarted);
		string[] steps =
		{
			"Splash shown.", "Game state: Startup", "Executing InitConfigsFetchingCommand", "Loading step: Connecting",
			"Connection status: OK", "Loading step: Launching", "Game state: Game", "Game started, first session: True",
			// LogicTutorial's OnGameStarted starts the tutorials that are needed.
			"Analytics event 'Tutorial Start'", "Splash hidden.",
		};
		// Each pair of neighbours is compared. The earlier one must be in the log, and the later
		// one must come after it; because that index is non-negative, a missing later step fails
		// too.
		for (var i = 1; i < steps.Length; i++)
			Assert.True(GameRun.IndexOf(steps[i - 1]) >= 0 && GameRun.IndexOf(steps[i - 1]) < GameRun.IndexOf(steps[i]), steps[i]);
		Assert.False(GUIRoot.instance.confirmWnd.IsShown);
	}

	[Fact]
	public void NetworkDialogHoldsStartupUntilContinue()
	{
		string stoppedServer;
		// The server is disposed as soon as its URL is taken, leaving an address on which nothing
		// answers.
		using (var server = GameServer.Start(GameRun.FreePort())) stoppedServer = server.Url;
		var view = GameRun.Start(stoppedServer);
		var game = view.Binder.GetInstance<Game>();
		var dialog = GUIRoot.instance.confirmWnd;

		Assert.True(GameRun.RunUntil(() => dialog.IsShown));
		Assert.Equal(Loc.Get("GenericNetworkStatusConnectionFailedHeader"), dialog.Header);
		Assert.Equal(Loc.Get("idContinue"), GameObject.Find("txtOk").GetComponent<UnityEngine.UI.Text>().text);
		// The second argument bounds the wait at 2, and false means the game is still held there.
		Assert.False(GameRun.RunUntil(() => game.HasStarted, 2));
		Assert.False(GameRun.Logged("Game state: Game"));

		// Once Continue is clicked, startup goes on to the game and the dialog closes.
		EngineHost.Click(GameObject.Find("btnOk"));
		Assert.True(GameRun.RunUntil(() => game.HasStarted && GameRun.Logged("Splash hidden.")));
		Assert.False(dialog.IsShown);
	}

	[Fact]
	public void MaintenanceDialogShowsTheServersMessageAndQuitEndsTheGame()
	{
		// The extra arguments give the server a status and a message to answer with.
		using var server = GameServer.Start(GameRun.FreePort(), "ServerMaintenance", "Back soon");
		var view = GameRun.Start(server.Url);
		var dialog = GUIRoot.instance.confirmWnd;

		Assert.True(GameRun.RunUntil(() => dialog.IsShown));
		Assert.Equal(Loc.Get("GenericNetworkStatusServerMaintenanceHeader"), dialog.Header);
		// The server's message appears as the second format value, after an empty first one.
		Assert.Equal(Loc.Get("GenericNetworkStatusServerMaintenanceMessage", "", "Back soon"), dialog.Message);
		Assert.Equal(Loc.Get("idQuitGame"), GameObject.Find("txtCancel").GetComponent<UnityEngine.UI.Text>().text);

		EngineHost.Click(GameObject.Find("btnCancel"));
		Assert.True(GameRun.RunUntil(() => EngineHost.QuitRequested));
		Assert.False(view.Binder.GetInstance<Game>().HasStarted);
	}
}

using System.Linq;
using Xunit;
using Xunit.Abstractions;
public class TutorialScratch
{
	readonly ITestOutputHelper o; public TutorialScratch(ITestOutputHelper o) { this.o = o; }
	[Fact]
	public void Scratch()
	{
		foreach (var t in new[] { "Unlock", "Levels" })
		{
		}
		using var server = GameServer.Start(GameRun.FreePort());
		var v = typeof(TutorialTests).GetMethod("Start", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
			.Invoke(null, new object[] { server, 7, "{\"type\":\"SportClub\",\"expandLevel\":0,\"expandEnd\":\"2000-01-01T00:00:00Z\"}" });
		GameRun.RunUntil(() => false, 3);
		UnityEngine.EngineHost.Click(UnityEngine.GameObject.Find("btnOk"));
		GameRun.RunUntil(() => false, 3);
		foreach (var l in GameRun.Log) o.WriteLine(l);
	}
}

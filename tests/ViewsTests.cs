// Issue 13: views and effects (visual rewards, camera movement, character body and portrait, windows).
using System.Linq;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.MyGym.Logic.Rewards;
using GalraLio.MyGym.Logic.Rewards.Types;
using GalraLio.MyGym.View.CameraHelpers;
using GalraLio.MyGym.View.Rewards;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Xunit.Abstractions;

public class ViewsTests
{
	readonly ITestOutputHelper output;
	public ViewsTests(ITestOutputHelper output) { this.output = output; }

	[Fact]
	public void ExploreHidden()
	{
		using var server = GameServer.Start(GameRun.FreePort());
		var view = GameRun.Start(server.Url);
		var panel = new GameObject("HiddenCoins");
		panel.AddComponent<RectTransform>();
		panel.transform.SetParent(GameObject.Find("Rewards").transform, false);
		panel.transform.localPosition = new Vector3(100, 50, 0);
		var hiddenObject = new GameObject("HiddenCoinsGoal");
		hiddenObject.transform.SetParent(panel.transform, false);
		var hidden = hiddenObject.AddComponent<HiddenRewardGoal>();
		Set(hidden, "parentObject", panel);
		Set(hidden, "currencyType", CurrencyType.Coins);
		Assert.True(GameRun.RunUntil(() => GameRun.Logged("Splash hidden.")), string.Join("\n", GameRun.Log));
		output.WriteLine("panel active " + panel.activeSelf);
		GameObject.Find("CoinsGoal").SetActive(false);
		var visual = view.Binder.GetInstance<IVisualRewarder>();
		RewardOptions done = null;
		var coins = new CurrencyReward(new Currency(CurrencyType.Coins, 100));
		visual.GiveRewardWithParticles(new RewardOptions { Reward = coins, Particles = new OptionalPosition(Vector3.zero) }, o => done = o);
		for (int i = 0; i < 40; i++) { EngineHost.Frame(0.1f); output.WriteLine($"{Time.time:F1} panel {panel.activeSelf} {panel.transform.localPosition} punches {hidden.PunchCount} done {done != null} items {Object.FindObjectsOfType<FlyingRewardItem>().Length}"); }
	}

	[Fact]
	public void ExploreViews()
	{
		using var server = GameServer.Start(GameRun.FreePort());
		var view = GameRun.Start(server.Url);
		Assert.True(GameRun.RunUntil(() => GameRun.Logged("Splash hidden.")), string.Join("\n", GameRun.Log));
		var box = new GameObject("Lootbox");
		box.SetActive(false);
		var img = new GameObject("img"); img.transform.SetParent(box.transform, false); img.AddComponent<Image>(); img.AddComponent<Animator>();
		var mesh = new GameObject("mesh"); mesh.transform.SetParent(box.transform, false); mesh.AddComponent<SkinnedMeshRenderer>();
		var lb = box.AddComponent<GalraLio.MyGym.Logic.Rewards.Lootboxes.Lootbox2DView>();
		Set(lb, "_textures2D", new System.Collections.Generic.List<GalraLio.MyGym.Logic.Rewards.Lootboxes.LootboxView.TypedTexture> { new GalraLio.MyGym.Logic.Rewards.Lootboxes.LootboxView.TypedTexture { Type = "Daily", Texture = new Texture2D(64, 32) } });
		box.SetActive(true);
		GalraLio.MyGym.Logic.Rewards.Lootboxes.Lootbox got = null;
		lb.Collected += b => got = b;
		EngineHost.Frame(0.1f);
		output.WriteLine("injected " + (lb.Storage != null) + " " + (lb.LogicQuests != null));
		lb.InitWith(new GalraLio.MyGym.Logic.Rewards.Lootboxes.Lootbox { Type = "Daily" });
		lb.SetIsReadyToCollect(true);
		output.WriteLine("sprite " + img.GetComponent<Image>().sprite?.rect);
		output.WriteLine("full " + lb.StorageIsFull + " anim " + img.GetComponent<Animator>().enabled);
		EngineHost.Advance(3.2f);
		output.WriteLine("got " + (got != null) + " presenter " + img.GetComponent<Image>().enabled + " mesh " + mesh.GetComponent<SkinnedMeshRenderer>().enabled);
		foreach (var l in GameRun.Log.Where(l => l.Contains("rror") || l.Contains("xception"))) output.WriteLine(l);
	}

	static void Set(object target, string field, object value)
	{
		for (var type = target.GetType(); type != null; type = type.BaseType)
		{
			var info = type.GetField(field, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly);
			if (info != null) { info.SetValue(target, value); return; }
		}
		throw new System.MissingFieldException(target.GetType().Name, field);
	}

	[Fact]
	public void Explore()
	{
		using var server = GameServer.Start(GameRun.FreePort());
		var view = GameRun.Start(server.Url);
		Assert.True(GameRun.RunUntil(() => GameRun.Logged("Splash hidden.")), string.Join("\n", GameRun.Log));
		var rewarder = view.Binder.GetInstance<IRewarder>();
		var coins = new CurrencyReward(new Currency(CurrencyType.Coins, 500));
		rewarder.GiveReward(new RewardOptions { Reward = coins, Particles = OptionalPosition.Empty, Explosion = new OptionalPosition(new Vector3(1, 2, 3)) });
		var ex = Object.FindObjectsOfType<ParticleSystem>();
		output.WriteLine("explosions " + ex.Length + " " + ex[0].emission.rateOverTime.Evaluate(0) + " " + ex[0].GetComponent<Renderer>().sharedMaterial?.name + " " + ex[0].transform.position);
		var visual = view.Binder.GetInstance<IVisualRewarder>();
		visual.ShowRewardsPopup(new Vector3(5, 5, 0), coins, new ResourcesReward(new GalraLio.MyGym.Logic.Storables.StorableType("Protein"), 3, null, false));
		var popup = Object.FindObjectOfType<RewardsPopUp>();
		output.WriteLine("popup " + (popup != null));
		EngineHost.Frames(3, 1f/30);
		popup = Object.FindObjectOfType<RewardsPopUp>();
		output.WriteLine("popup " + (popup != null) + " " + string.Join(",", popup.GetComponentsInChildren<Text>(true).Select(t => t.text)) + " " + popup.transform.localPosition+ " " + popup.GetComponent<CanvasGroup>().alpha);
		EngineHost.Advance(1.2f);
		output.WriteLine("popup after " + (Object.FindObjectOfType<RewardsPopUp>() != null));
		var cam = CameraController.instance;
		output.WriteLine("cam " + cam.transform.position + " " + cam.CurrentZoomValue + " " + cam.RotationAngle + " " + cam.enabled);
		bool? done = null;
		var seq = cam.Animate(new CameraMovement { Position = new Vector3(10, 0, 0), Zoom = 1, Rotation = -90, OnComplete = r => done = r });
		EngineHost.Advance(0.5f);
		output.WriteLine("cam " + cam.transform.position + " " + cam.CurrentZoomValue + " " + cam.RotationAngle + " " + done);
		EngineHost.Advance(0.6f);
		output.WriteLine("cam " + cam.transform.position + " " + cam.CurrentZoomValue + " " + cam.RotationAngle + " " + done);
		foreach (var l in GameRun.Log.Where(l => l.Contains("rror") || l.Contains("xception"))) output.WriteLine(l);
	}
}

// Issue 13: views and effects -- visual rewards, camera movement, character body and portrait, windows.
using System;
using System.Collections.Generic;
using System.Linq;
using GalraLio.MyGym.Data;
using GalraLio.MyGym.Data.Person;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.MyGym.Logic.Quests.Facade;
using GalraLio.MyGym.Logic.Rewards;
using GalraLio.MyGym.Logic.Rewards.Lootboxes;
using GalraLio.MyGym.Logic.Rewards.Types;
using GalraLio.MyGym.Logic.Storables;
using GalraLio.MyGym.View.Actors.Helpers;
using GalraLio.MyGym.View.Actors.Setup;
using GalraLio.MyGym.View.CameraHelpers;
using GalraLio.MyGym.View.Rewards;
using GalraLio.MyGym.View.UI;
using GalraLio.MyGym.View.UI.Trainers;
using GalraLio.MyGym.View.UI.Utils;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Mode = GalraLio.MyGym.View.Actors.Setup.CharacterSetupData.AnimationsSetupData.Mode;
using Object = UnityEngine.Object;

public class ViewsTests
{
	static GalraLio.MyGym.Core.Strange.GameContextView Game()
	{
		var server = GameServer.Start(GameRun.FreePort());
		var view = GameRun.Start(server.Url);
		Assert.True(GameRun.RunUntil(() => GameRun.Logged("Splash hidden.")));
		server.Dispose();
		return view;
	}

	static CurrencyReward Coins(int amount) => new CurrencyReward(new Currency(CurrencyType.Coins, amount));

	[Fact]
	public void RewardGivenWithParticlesFliesToItsGoalAndExplodes()
	{
		var game = Game();
		var goal = GameObject.Find("CoinsGoal").GetComponent<RewardGoal>();
		game.Binder.GetInstance<IRewarder>().GiveReward(new RewardOptions
			{ Reward = Coins(500), Particles = new OptionalPosition(Vector3.zero), Explosion = new OptionalPosition(Vector3.one) });

		// Pow: (int)(1.7 * 500^0.3) = 10 icons; the explosion's rate is the prefab curve at 500 / 1000.
		Assert.Equal(10, Object.FindObjectsOfType<FlyingRewardItem>().Length);
		var explosion = Object.FindObjectOfType<ParticleSystem>();
		Assert.Equal(0.6f * 50, explosion.emission.rateOverTime.Evaluate(0), 3);
		Assert.Equal("CoinsParticles", explosion.GetComponent<Renderer>().sharedMaterial.name);
		Assert.True(GameRun.RunUntil(() => goal.PunchCount == 10, 3));
		Assert.Empty(Object.FindObjectsOfType<FlyingRewardItem>());

		game.Binder.GetInstance<IVisualRewarder>().ShowRewardsPopup(Vector3.zero, Coins(7), new ResourcesReward(new StorableType("Protein"), 3, null, false));
		// It floats up and fades out over a second, then is gone.
		EngineHost.Advance(0.25f);
		var popup = Object.FindObjectOfType<RewardsPopUp>();
		Assert.Equal(new[] { "+7", "+3" }, popup.GetComponentsInChildren<Text>().Select(text => text.text));
		Assert.InRange(popup.GetComponent<CanvasGroup>().alpha, 0.5f, 0.95f);
		EngineHost.Advance(0.5f);
		Assert.InRange(popup.GetComponent<CanvasGroup>().alpha, 0.05f, 0.5f);
		Assert.True(popup.transform.localPosition.y > 0);
		EngineHost.Advance(0.3f);
		Assert.Null(Object.FindObjectOfType<RewardsPopUp>());
	}

	[Fact]
	public void HiddenGoalTakesRewardsOfAnInactiveGoalAndSlidesInAndOut()
	{
		var server = GameServer.Start(GameRun.FreePort());
		var game = GameRun.Start(server.Url);
		// A hidden counter is found by the rewards view when it starts, on the first frame.
		var panel = new GameObject("HiddenCoins");
		panel.transform.localPosition = new Vector3(100, 0, 0);
		var hidden = new GameObject("HiddenCoinsGoal").AddComponent<HiddenRewardGoal>();
		hidden.transform.SetParent(panel.transform, false);
		Set(hidden, "parentObject", panel);
		Set(hidden, "currencyType", CurrencyType.Coins);
		Assert.True(GameRun.RunUntil(() => GameRun.Logged("Splash hidden.")));
		server.Dispose();
		Assert.False(panel.activeSelf);
		var rewarder = game.Binder.GetInstance<IVisualRewarder>();
		var completed = new List<RewardOptions>();

		// No goal takes resources: completed at once, nothing flies.
		rewarder.GiveRewardWithParticles(new RewardOptions { Reward = new ResourcesReward(new StorableType("Protein"), 4, null, false) }, completed.Add);
		Assert.Single(completed);
		Assert.Empty(Object.FindObjectsOfType<FlyingRewardItem>());

		GameObject.Find("CoinsGoal").SetActive(false);
		var start = Time.time;
		rewarder.GiveRewardWithParticles(new RewardOptions { Reward = Coins(1) }, completed.Add);
		Assert.True(panel.activeSelf);
		Assert.Equal(-50, panel.transform.localPosition.x, 3);
		Assert.True(GameRun.RunUntil(() => completed.Count == 2, 2));
		Assert.Equal(1, hidden.PunchCount);
		Assert.Equal(100, panel.transform.localPosition.x, 3);
		Assert.True(GameRun.RunUntil(() => !panel.activeSelf, 3));
		Assert.InRange(Time.time - start, 2f, 2.3f);
		Assert.Equal(100, panel.transform.localPosition.x, 3);
	}

	[Theory]
	[InlineData(ParticlesCountType.OneToOne, 7, 7)]
	[InlineData(ParticlesCountType.Logarithmic, 10, 8)]
	[InlineData(ParticlesCountType.Logarithmic, 1, 1)]
	[InlineData(ParticlesCountType.Pow, 100, 6)]
	[InlineData(ParticlesCountType.Pow, 0, 0)]
	[InlineData(ParticlesCountType.DivideByTwo, 7, 3)]
	[InlineData(ParticlesCountType.DivideByTwo, 1, 1)]
	[InlineData(ParticlesCountType.ConstantTen, 300, 10)]
	public void ParticleCountFollowsItsType(ParticlesCountType type, int amount, int count)
	{
		var options = new RewardVisualOptions();
		new OptionsItem { ParticlesCountType = type, MaxExplosionWhen = 200 }.Apply(options, Coins(amount));
		Assert.Equal(count, options.ParticlesCount);
		Assert.Equal(Math.Min(1f, amount / 200f), options.NormalizedAmount, 3);
	}

	[Fact]
	public void CameraMovesZoomsAndRotatesTogetherThenCompletes()
	{
		Game();
		EngineHost.Advance(2);  // the tutorial's first camera move ends
		var camera = CameraController.instance;
		var from = camera.LookAtPoint;
		var results = new List<bool>();
		camera.Animate(new CameraMovement { Position = from + new Vector3(20, 0, 0), Zoom = 1, Rotation = 90, OnComplete = results.Add });
		// Far away: the duration is MaxDuration (1 s); position, zoom and rotation are all part way at 0.5 s.
		EngineHost.Advance(0.5f);
		Assert.InRange(camera.LookAtPoint.x - from.x, 1, 19);
		Assert.InRange(camera.CurrentZoomValue, 0.51f, 0.99f);
		Assert.InRange(camera.RotationAngle, 1, 89);
		EngineHost.Advance(0.55f);
		Assert.Equal(from.x + 20, camera.LookAtPoint.x, 3);
		Assert.Equal(1, camera.CurrentZoomValue, 3);
		Assert.Equal(90, camera.RotationAngle, 3);
		Assert.Equal(new[] { true }, results);
	}

	static CameraController Camera()
	{
		EngineHost.Reset();
		return new GameObject("Camera").AddComponent<CameraController>();
	}

	[Theory]
	[InlineData(true, null, false, 0.5f)]  // a move alone: 0.5 s whatever the distance
	[InlineData(true, 2f, false, 2f)]      // a move alone with a duration
	[InlineData(true, 2f, true, 1f)]       // a move with zoom: by distance (20 / 5 s), up to MaxDuration
	[InlineData(false, 0.3f, true, 0.3f)]  // zoom alone with a duration
	public void DurationFollowsWhatMoves(bool move, float? duration, bool zoom, float seconds)
	{
		var camera = Camera();
		var movement = new CameraMovement { Position = move ? new Vector3(20, 0, 0) : (Vector3?)null, Zoom = zoom ? 1 : (float?)null, Duration = duration };
		camera.Animate(movement);
		var elapsed = 0f;
		while (!movement.Completed) { EngineHost.Frame(0.01f); elapsed += 0.01f; }
		Assert.Equal(seconds, elapsed, 1);
	}

	[Theory]
	[InlineData(true, false, false, "old:False new:True")]   // interruptable: the old one reports false
	[InlineData(true, false, true, "new:True")]              // ... unless the new one ignores old callbacks
	[InlineData(false, false, false, "new:False old:True")]  // not interruptable: the new one is refused
	[InlineData(false, true, false, "old:False new:True")]   // ... unless forced
	public void InterruptionFollowsTheRunningMovement(bool interruptable, bool force, bool ignoreOld, string calls)
	{
		var camera = Camera();
		var log = new List<string>();
		camera.Animate(new CameraMovement { Zoom = 1, Interruptable = interruptable, OnComplete = done => log.Add("old:" + done) });
		EngineHost.Frame(0.1f);
		camera.Animate(new CameraMovement { Zoom = 0, IgnoreOldCallback = ignoreOld, OnComplete = done => log.Add("new:" + done) }, force);
		EngineHost.Advance(1f);
		Assert.Equal(calls, string.Join(" ", log));
	}

	/// <summary>A character object with an Animator and its setup: three variations (by mood or body
	/// type) of two meshes per body part, two clothes textures and two race materials per part.</summary>
	static RuntimeCharacterSetupData Setup()
	{
		var csd = ScriptableObject.CreateInstance<CharacterSetupData>();
		csd.animationsSetup = new[]
		{
			new CharacterSetupData.AnimationsSetupData { name = CharacterBodyController.AnimCategoryIdlePassive, categoryParameterValue = 1, mode = Mode.SetSelectorParameterIndex },
			new CharacterSetupData.AnimationsSetupData { name = CharacterBodyController.AnimCategorySocial, categoryParameterValue = 2, mode = Mode.OverrideAnimationClip, overrideClipName = "Social" },
			new CharacterSetupData.AnimationsSetupData { name = CharacterBodyController.AnimCategoryWalking, categoryParameterValue = 3, mode = Mode.IgnoreCategory },
		};
		csd.bodyParts = Enumerable.Range(0, 3).Select(p => new CharacterSetupData.BodyPart
			{ baseMaterials = new[] { new Material { name = "race0" }, new Material { name = "race1" } }, clothMaterialParameterName = "_Clothes" }).ToArray();
		GameObject Part(string name)
		{
			var prefab = new GameObject(name);
			prefab.AddComponent<SkinnedMeshRenderer>().sharedMesh = new Mesh();
			return prefab;
		}
		return new RuntimeCharacterSetupData
		{
			csd = csd,
			bodyParts = Enumerable.Range(0, 3).Select(p => new RuntimeCharacterSetupData.RuntimeBodyPartData
			{
				partSets = Enumerable.Range(0, 3).Select(v => new[] { Part($"p{p}v{v}m0"), Part($"p{p}v{v}m1") }).ToArray(),
				partTextures = new[] { new Texture2D(1, 1) { name = $"p{p}c0" }, new Texture2D(1, 1) { name = $"p{p}c1" } },
			}).ToArray(),
			animations = new[] { null, new[] { new AnimationClip { name = "wave" }, new AnimationClip { name = "clap" } }, null },
			animationCategoryParameterHash = Animator.StringToHash("Category"),
			animationSelectorParameterHash = Animator.StringToHash("Selector"),
			animationForceSwitchParameterHash = Animator.StringToHash("Switch"),
		};
	}

	static PersonAppearance Looks(int mood, int body, int race, int clothes) => new PersonAppearance
	{
		visibleMood = mood, bodyType = body, race = race,
		bodyParts = Enumerable.Range(0, 3).Select(p => new PersonAppearance.BodyPart { meshIdx = 1, clothesIdx = clothes }).ToArray(),
	};

	static string Shown(CharacterBodyController body) =>
		string.Join(" ", body.GetComponentsInChildren<SkinnedMeshRenderer>().Select(r => $"{r.name}:{r.sharedMaterial.name}:{r.propertyBlock.GetTexture("_Clothes").name}"));

	[Fact]
	public void PortraitShowsACustomizedAnimatedCharacterAndHidesIt()
	{
		EngineHost.Reset();
		var home = new GameObject("Home");
		var character = new GameObject("Trainer");
		character.transform.SetParent(home.transform, false);
		character.AddComponent<Animator>();
		var body = character.AddComponent<CharacterBodyController>();
		var portrait = character.AddComponent<CharacterPortrait>();
		body.Customize(Setup(), Looks(1, 2, 1, 0));
		Assert.Equal("p0v1m1:race1:p0c0 p1v2m1:race1:p1c0 p2v2m1:race1:p2c0", Shown(body));
		Assert.Equal(9, body.transform.childCount);

		var holder = new GameObject("Holder") { layer = 5 };
		portrait.Show(holder.transform);
		Assert.Same(holder.transform, character.transform.parent);
		Assert.All(character.GetComponentsInChildren<Transform>(true), t => Assert.Equal(5, t.gameObject.layer));
		EngineHost.Advance(1.1f);
		Assert.True(body.IsAnimation(CharacterBodyController.AnimCategoryIdlePassive, -1));
		portrait.Hide();
		Assert.Same(home.transform, character.transform.parent);
		Assert.False(character.activeSelf);
	}

	[Fact]
	public void CustomizeAgainSwitchesVariationsByMoodAndBodyTypeAndRestyles()
	{
		EngineHost.Reset();
		var character = new GameObject("Trainer");
		var body = character.AddComponent<CharacterBodyController>();
		var setup = Setup();
		body.Customize(setup, Looks(0, 0, 0, 0));
		body.Customize(setup, Looks(2, 1, 1, 1));
		Assert.Equal(9, body.transform.childCount);
		Assert.Equal("p0v2m1:race1:p0c1 p1v1m1:race1:p1c1 p2v1m1:race1:p2c1", Shown(body));
	}

	[Fact]
	public void AnimationsSwitchByCategoryMode()
	{
		EngineHost.Reset();
		var character = new GameObject("Trainer");
		var animator = character.AddComponent<Animator>();
		var controller = new AnimatorOverrideController();
		animator.runtimeAnimatorController = controller;
		var body = character.AddComponent<CharacterBodyController>();
		var setup = Setup();
		body.Customize(setup, Looks(0, 0, 0, 0));

		body.SetAnimation(CharacterBodyController.AnimCategoryIdlePassive, 3, 1.02f);
		Assert.Equal((1, 3, 1.02f), (body.GetAnimation(out var index), index, animator.speed));
		Assert.True(body.IsAnimation(0, 3));
		body.SetAnimation(CharacterBodyController.AnimCategorySocial, 1, 1);
		Assert.Equal("clap", controller["Social"].name);
		Assert.True(body.IsAnimation(CharacterBodyController.AnimCategorySocial, 1));
		Assert.False(animator.GetBool("Switch"));
		// Another clip of the same category: the trigger forces the switch.
		body.SetAnimation(CharacterBodyController.AnimCategorySocial, 0, 1);
		Assert.Equal(("wave", true), (controller["Social"].name, animator.GetBool("Switch")));
		// The walking category is ignored, unknown categories are no-ops.
		body.SetAnimation(CharacterBodyController.AnimCategoryWalking, 2, 1);
		body.SetAnimation("Dance", 2, 1);
		Assert.True(body.IsAnimation(CharacterBodyController.AnimCategorySocial, 0));
		Assert.False(body.IsAnimation("Dance"));
		Assert.True(body.IsOneOfAnimationCategories("Dance", CharacterBodyController.AnimCategoryWalking));
		Assert.False(body.IsOneOfAnimationCategories(CharacterBodyController.AnimCategoryEquipment));
	}

	static GameObject Element(GameObject parent, string name, params Type[] types)
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		foreach (var type in types) go.AddComponent(type);
		return go;
	}

	[Theory]
	[InlineData(WheelOfFortuneView.Mode.NoAd, "btnClose txtNoAds")]
	[InlineData(WheelOfFortuneView.Mode.WatchAd, "btnWatchAd:on btnClose")]
	[InlineData(WheelOfFortuneView.Mode.Spin, "")]
	[InlineData(WheelOfFortuneView.Mode.Timer, "txtTimer btnClose")]
	public void WheelWindowModesSwitchButtonsTimerAndClosing(WheelOfFortuneView.Mode mode, string shown)
	{
		Game();
		var window = GUIRoot.instance.wheelOfFortune;
		window.Show();
		Assert.DoesNotContain(UnityEngine.Camera.main, EasyTouch.Cameras);
		window.mode = mode;
		var elements = new[] { "btnWatchAd", "txtTimer", "btnClose", "txtNoAds" }.Select(name => window.genericView.GetTransform(name).gameObject)
			.Where(element => element.activeSelf).Select(element => element.name + (element.GetComponent<Button>()?.interactable == true && element.name == "btnWatchAd" ? ":on" : ""));
		Assert.Equal(shown, string.Join(" ", elements));
		window.Close();
		Assert.Equal(mode != WheelOfFortuneView.Mode.Spin, !window.IsShown);
		window.Hide();
		Assert.Contains(UnityEngine.Camera.main, EasyTouch.Cameras);
	}

	[Theory]
	[InlineData(100, 5, "coinsAndBucks", "comboBucksCount", "5")]
	[InlineData(100, 0, "coinsobj", "coins", "100")]
	[InlineData(0, 0, "", "fitbucks", "0")]  // zero of both shows neither
	public void PromoShowsItsBundleAndCountsDown(int coins, int bucks, string shown, string amount, string value)
	{
		EngineHost.Reset();
		var go = new GameObject("Promo");
		go.SetActive(false);
		go.AddComponent<UIGenericView>();
		foreach (var name in new[] { "header", "description", "discount", "timeleft", "oldprice", "newprice" }) Element(go, name, typeof(Text));
		foreach (var (obj, texts) in new[] { ("bucksobj", "fitbucks"), ("coinsobj", "coins"), ("coinsAndBucks", "comboBucksCount comboCoins") })
		{
			var block = Element(go, obj);
			foreach (var text in texts.Split(' ')) Element(block, text, typeof(Text));
		}
		Element(go, "purchaseButton", typeof(Button));
		var promo = go.AddComponent<PromoView>();
		go.SetActive(true);
		var left = TimeSpan.FromSeconds(65);
		promo.Setup(new PromoPurchases { header = "promoHeader", description = "promoText", discount = 40, duration = 3600 }, 9.99m, 4.5m, coins, bucks, () => left);
		string Text(string name) => promo.genericView.GetComponent<Text>(name).text;
		Assert.Equal(("promoHeader", "-40%", "$9.99", "$4.5", "3600"), (Text("header"), Text("discount"), Text("oldprice"), Text("newprice"), Text("timeleft")));
		Assert.Equal(shown, string.Join(" ", new[] { "bucksobj", "coinsobj", "coinsAndBucks" }.Where(name => promo.genericView.GetTransform(name).gameObject.activeSelf)));
		Assert.Equal(value, Text(amount));
		EngineHost.Frame(0.1f);
		Assert.Equal("1m 05s", Text("timeleft"));
		left = TimeSpan.Zero;
		EngineHost.Frame(0.1f);
		Assert.Equal("", Text("timeleft"));
	}

	[Fact]
	public void TrainerInfoSwapsPortraitsAndReportsNonEmptyNames()
	{
		EngineHost.Reset();
		var go = new GameObject("TrainerInfo");
		go.SetActive(false);
		go.AddComponent<UIGenericView>();
		var holder = Element(go, "portrait");
		var input = Element(go, "inputSymbol", typeof(InputField)).GetComponent<InputField>();
		var info = go.AddComponent<TrainerInfoView>();
		go.SetActive(true);
		var home = new GameObject("Home");
		CharacterPortrait Portrait(string name) => Element(home, name, typeof(CharacterPortrait)).GetComponent<CharacterPortrait>();
		var (first, second) = (Portrait("First"), Portrait("Second"));
		var names = new List<string>();
		info.OnNameEditFinishCallback = names.Add;

		info.portrait = first;
		info.portrait = second;
		Assert.Equal((home.transform, false), (first.transform.parent, first.gameObject.activeSelf));
		Assert.Same(holder.transform, second.transform.parent);
		info.nameOfPerson = "Lina";
		input.onEndEdit.Invoke("");
		input.onEndEdit.Invoke("Max");
		Assert.Equal(("Max", "Max"), (input.text, string.Join(",", names)));
	}

	[Theory]
	[InlineData(false, true)]  // the box opens by itself after its time
	[InlineData(true, false)]  // the backpack quest's reward doesn't fit: it waits for a collect
	public void LootboxClaimsItselfUnlessStorageIsFull(bool full, bool opened)
	{
		var game = Game();
		var storage = game.Binder.GetInstance<IStorage>();
		var quest = new GalraLio.MyGym.Logic.Quests.DailyQuest.DailyQuest { DailyQuestType = GalraLio.MyGym.Data.Quests.DailyQuest.DailyQuestType.BackPack };
		quest.RewardResource["Protein"] = storage.Capacity - storage.CountTotal + (full ? 1 : 0);
		game.Binder.GetInstance<LogicQuests>().DailyQuests.Quests.Add(quest);
		var go = new GameObject("Lootbox");
		go.SetActive(false);
		var picture = Element(go, "picture", typeof(Image), typeof(Animator));
		var mesh = Element(go, "mesh", typeof(SkinnedMeshRenderer)).GetComponent<SkinnedMeshRenderer>();
		var box = go.AddComponent<Lootbox2DView>();
		Set(box, "_textures2D", new List<LootboxView.TypedTexture> { new LootboxView.TypedTexture { Type = "Daily", Texture = new Texture2D(64, 64) } });
		go.SetActive(true);
		var collected = false;
		box.Collected += _ => collected = true;
		box.InitWith(new Lootbox { Type = "Daily" });
		Assert.False(mesh.enabled);
		Assert.NotNull(picture.GetComponent<Image>().sprite);
		box.SetIsReadyToCollect(true);
		Assert.Equal(full, box.StorageIsFull);
		EngineHost.Advance(3.2f);
		Assert.Equal((opened, opened, !opened), (collected, mesh.enabled, picture.GetComponent<Image>().enabled));
	}

	[Theory]
	[InlineData(false, false, "1:True 0:True")]  // starts as hidden: showing fades in, hiding fades out
	[InlineData(false, true, "1:True 0:False")]  // ... and deactivates when the fade ends
	[InlineData(true, false, "0:True 1:True")]   // inverted: "shown" fades out
	[InlineData(true, true, "0:False 1:True")]
	public void CanvasGroupHiderFadesInvertedOrNot(bool inverted, bool deactivate, string states)
	{
		EngineHost.Reset();
		var go = new GameObject("Panel");
		go.SetActive(false);
		var group = go.AddComponent<CanvasGroup>();
		group.alpha = 0.5f;
		var hider = go.AddComponent<CanvasGroupHider>();
		Set(hider, "inverted", inverted);
		Set(hider, "deactivate", deactivate);
		go.SetActive(true);
		var log = new List<string>();
		foreach (var hidden in new[] { false, true })
		{
			hider.IsHidden = hidden;
			EngineHost.Advance(0.3f);
			log.Add($"{group.alpha}:{go.activeSelf}");
		}
		Assert.Equal(states, string.Join(" ", log));
	}

	static void Set(object target, string field, object value)
	{
		for (var type = target.GetType(); type != null; type = type.BaseType)
			type.GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly)?.SetValue(target, value);
	}
}

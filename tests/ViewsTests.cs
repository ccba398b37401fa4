// Visual rewards, camera movement, character body and portrait, windows.
using System;
using System.Collections.Generic;
using System.Linq;
using GalraLio.MyGym.Data;
using GalraLio.MyGym.Data.Person;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.MyGym.Logic.Rewards;
using GalraLio.MyGym.Logic.Rewards.Lootboxes;
using GalraLio.MyGym.Logic.Rewards.Types;
using GalraLio.MyGym.View.Actors.Helpers;
using GalraLio.MyGym.View.Actors.Setup;
using GalraLio.MyGym.View.CameraHelpers;
using GalraLio.MyGym.View.Rewards;
using GalraLio.MyGym.View.UI;
using GalraLio.MyGym.View.UI.Utils;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Anim = GalraLio.MyGym.View.Actors.Setup.CharacterSetupData.AnimationsSetupData;
using M = GalraLio.MyGym.View.UI.WheelOfFortuneView.Mode;
using P = GalraLio.MyGym.View.Rewards.ParticlesCountType;

/// <summary>
/// Drives reward, camera, character, wheel, promo, lootbox and hider views through the engine host
/// and reads back what appears on screen. Some tests start the full game through Game; others reset
/// the engine and build bare objects with Child and Window so that a single component runs alone.
/// Frames are advanced by chosen amounts of time, and each test checks the state at those moments:
/// particle and icon counts, camera values part-way through and at the end, which mesh, material
/// and texture each body part shows, and which window parts are active.
/// </summary>
public class ViewsTests
{
	/// <summary>
	/// The server is disposed when this method returns, so tests that use it check views after
	/// startup with the server already gone.
	/// </summary>
	static strange.extensions.injector.api.IInjectionBinder Game()
	{
		using var server = GameServer.Start(GameRun.FreePort());
		var view = GameRun.Start(server.Url);
		Assert.True(GameRun.RunUntil(() => GameRun.Logged("Splash hidden.")));
		return view.Binder;
	}

	static CurrencyReward Coins(int n) => new CurrencyReward(new Currency(CurrencyType.Coins, n));
	static T Find<T>() => UnityEngine.Object.FindObjectOfType<T>();
	/// <summary>
	/// Writes a field through reflection, used below for serialized settings the components do not
	/// expose.
	/// </summary>
	static void Set(object o, string field, object value) => o.GetType().GetField(field, (System.Reflection.BindingFlags)36).SetValue(o, value);

	static GameObject Child(GameObject parent, string name, params Type[] types)
	{
		var go = new GameObject(name);
		// A null parent makes a root object; false keeps the local transform as created.
		go.transform.SetParent(parent?.transform, false);
		foreach (var type in types) go.AddComponent(type);
		return go;
	}

	[Fact]
	public void RewardsFlyExplodeAndPopUp()
	{
		var game = Game();
		var at = new OptionalPosition(Vector3.one);
		game.GetInstance<IRewarder>().GiveReward(new RewardOptions { Reward = Coins(500), Particles = at, Explosion = at });
		// (int)(1.7 * 500^0.3) icons; rate: 50 x the prefab's curve at 500/1000
		Assert.Equal((10, 30, "CoinsParticles"), (GameObject.FindObjectsOfType<FlyingRewardItem>().Length,
			(int)Find<ParticleSystem>().emission.rateOverTime.Evaluate(0), Find<ParticleSystem>().GetComponent<Renderer>().sharedMaterial.name));
		var coins = GameObject.Find("CoinsGoal");
		Assert.True(GameRun.RunUntil(() => coins.GetComponent<RewardGoal>().PunchCount == 10 && Find<FlyingRewardItem>() == null, 3));
		var completed = false;
		game.GetInstance<IVisualRewarder>().GiveRewardWithParticles(new RewardOptions { Reward = Coins(0), Particles = at }, _ => completed = true);
		// With zero coins there are no icons, and the callback has already run before
		// GiveRewardWithParticles returns.
		Assert.True(completed); // no icon to fly: completed at once

		game.GetInstance<IVisualRewarder>().ShowRewardsPopup(Vector3.zero, Coins(7), Coins(3));
		EngineHost.Advance(0.75f);
		var popup = Find<RewardsPopUp>();
		// Each reward is shown as its own text with a plus sign, in the order given.
		Assert.Equal("+7+3", string.Concat(popup.GetComponentsInChildren<Text>().Select(text => text.text)));
		Assert.True(popup.GetComponent<CanvasGroup>().alpha < 0.5f && popup.transform.localPosition.y > 0); // fades, floats up
		EngineHost.Advance(0.3f);
		// At 1.05 s in total the popup has been destroyed.
		Assert.Null(Find<RewardsPopUp>());
	}

	[Theory]
	[InlineData(P.OneToOne, 7, 7)]
	[InlineData(P.Logarithmic, 10, 8)]
	[InlineData(P.DivideByTwo, 7, 3)]
	[InlineData(P.ConstantTen, 300, 10)]
	public void ParticleCounts(P type, int amount, int count)
	{
		var options = new RewardVisualOptions();
		new OptionsItem { ParticlesCountType = type, MaxExplosionWhen = 200 }.Apply(options, Coins(amount));
		// The count comes from the count type: 7 stays 7, 10 gives 8 logarithmically, 7 halved
		// gives 3 by integer division, and a constant 10 ignores 300. The normalized amount is
		// amount / 200 capped at 1, so 300 gives 1 and 7 gives 0.035.
		Assert.Equal((count, Math.Min(1f, amount / 200f)), (options.ParticlesCount, options.NormalizedAmount));
	}

	[Fact]
	public void CameraMovesZoomsAndTurnsTogether()
	{
		Game();
		EngineHost.Advance(2); // the tutorial's camera move ends
		var camera = CameraController.instance;
		var x = camera.LookAtPoint.x;
		var results = new List<bool>();
		void Animate(CameraMovement move, bool force = false) { move.OnComplete = results.Add; camera.Animate(move, force); }
		// Moves 20 units right, zooms to 1 and turns to 90 all at once, so the checks halfway
		// through see all three part-done.
		Animate(new CameraMovement { Position = camera.LookAtPoint + Vector3.right * 20, Zoom = 1, Rotation = 90 });
		EngineHost.Advance(0.5f); // far: MaxDuration, 1 s
		Assert.InRange(camera.LookAtPoint.x - x, 1, 19);
		Assert.InRange(camera.CurrentZoomValue, 0.51f, 0.99f);
		Assert.InRange(camera.RotationAngle, 1, 89);
		// The running move is not interruptable, so this one is refused, and the earlier move
		// still ends at its targets.
		Animate(new CameraMovement { Zoom = 0 }); // refused: not interruptable
		EngineHost.Advance(0.55f);
		// Rotation is rounded because an eased angle can stop a little short of 90 in floating
		// point.
		Assert.Equal((x + 20, 1f, 90), (camera.LookAtPoint.x, camera.CurrentZoomValue, (int)Math.Round(camera.RotationAngle)));
		Animate(new CameraMovement { Zoom = 0, Interruptable = true });
		Animate(new CameraMovement { Zoom = 1, IgnoreOldCallback = true });
		Animate(new CameraMovement { Zoom = 0 }, true);
		EngineHost.Advance(0.6f);
		// Five moves give four results. The refused move reports False at once, and the first move
		// reports True when it ends. The move cut off by the IgnoreOldCallback move reports
		// nothing. That move is then forced out and reports False, and the forced last move
		// reports True.
		Assert.Equal("False True False True", string.Join(" ", results));
	}

	[Theory]
	[InlineData(true, null, false, 0.5f)] // a move alone: 0.5 s whatever the distance
	[InlineData(true, 2f, false, 2f)]     // ... or its Duration
	[InlineData(false, 0.3f, true, 0.3f)] // zoom alone: its Duration
	public void CameraDurationRules(bool move, float? duration, bool zoom, float seconds)
	{
		// Runs on a bare camera with no game, so nothing else moves it while the time is measured.
		EngineHost.Reset();
		var movement = new CameraMovement { Position = move ? Vector3.right * 20 : null, Zoom = zoom ? 1 : null, Duration = duration };
		Child(null, "").AddComponent<CameraController>().Animate(movement);
		var elapsed = 0f;
		// Steps 10 ms frames until the move says it is complete; the total is compared to one
		// decimal place.
		for (; !movement.Completed; elapsed += 0.01f) EngineHost.Frame(0.01f);
		Assert.Equal(seconds, elapsed, 1);
	}

	[Fact]
	public void PortraitShowsCustomizedAnimatedBody()
	{
		EngineHost.Reset();
		var home = new GameObject("Home");
		var character = Child(home, "", typeof(Animator), typeof(CharacterBodyController), typeof(CharacterPortrait));
		var (body, animator, clips) = (character.GetComponent<CharacterBodyController>(), character.GetComponent<Animator>(), new AnimatorOverrideController());
		animator.runtimeAnimatorController = clips;
		int[] two = { 0, 1 }, three = { 0, 1, 2 };
		// Per body part: 2 variations (by mood or body type), clothes and races.
		var setup = new RuntimeCharacterSetupData
		{
			csd = new CharacterSetupData
			{
				animationsSetup = new[]
				{
					new Anim { name = "IdlePassive", categoryParameterValue = 1, mode = Anim.Mode.SetSelectorParameterIndex },
					new Anim { name = "Social", categoryParameterValue = 2, mode = Anim.Mode.OverrideAnimationClip, overrideClipName = "S" },
					new Anim { name = "Walking", categoryParameterValue = 3 },
				},
				bodyParts = three.Select(_ => new CharacterSetupData.BodyPart { baseMaterials = two.Select(r => new Material { name = "r" + r }).ToArray(), clothMaterialParameterName = "C" }).ToArray(),
			},
			bodyParts = three.Select(p => new RuntimeCharacterSetupData.RuntimeBodyPartData
			{
				partSets = two.Select(v => new[] { Child(home, $"{p}v{v}", typeof(SkinnedMeshRenderer)) }).ToArray(),
				partTextures = two.Select(c => new Texture2D(1, 1) { name = $"{p}c{c}" }).ToArray(),
			}).ToArray(),
			animations = new[] { null, new[] { new AnimationClip { name = "wave" }, new AnimationClip { name = "clap" } } },
			animationCategoryParameterHash = 1, animationSelectorParameterHash = 2, animationForceSwitchParameterHash = Animator.StringToHash("F"),
		};
		// Customizes the body and lists every renderer as name, base material and cloth texture.
		// The race picks both the material and the clothes index, so it also picks the texture.
		string Customize(int mood, int type, int race)
		{
			body.Customize(setup, new PersonAppearance { visibleMood = mood, bodyType = type, race = race, bodyParts = three.Select(_ => new PersonAppearance.BodyPart { clothesIdx = race }).ToArray() });
			return string.Join(" ", character.GetComponentsInChildren<SkinnedMeshRenderer>().Select(r => $"{r.name}:{r.sharedMaterial.name}:{r.propertyBlock.GetTexture("C").name}"));
		}
		// Mood 1 shows the head's second variation, and body type 0 shows the first for the other
		// two parts; race 0 gives r0 and c0. Mood 0, type 1 and race 1 swap each of these.
		Assert.Equal("0v1:r0:0c0 1v0:r0:1c0 2v0:r0:2c0", Customize(1, 0, 0));
		Assert.Equal("0v0:r1:0c1 1v1:r1:1c1 2v1:r1:2c1", Customize(0, 1, 1)); // the same 6 parts, others shown, restyled
		// All 6 variation objects, 3 parts with 2 each, have been moved under the character, and
		// only the chosen ones are listed above.
		Assert.Equal(6, character.transform.childCount);

		character.GetComponent<CharacterPortrait>().Show(new GameObject("Holder") { layer = 5 }.transform);
		// Showing the portrait moves the character under the holder and gives its deepest child
		// the holder's layer.
		Assert.Equal(("Holder", 5), (character.transform.parent.name, character.GetComponentsInChildren<Transform>(true).Last().gameObject.layer));
		EngineHost.Advance(1.1f);
		Assert.True(body.IsAnimation("IdlePassive", -1));
		body.SetAnimation("Social", 1, 1);
		// Category 2 with index 1 overrides clip S with the second clip, "clap"; the force flag
		// stays off because the category changed.
		Assert.Equal((2, 1, "clap", false), (body.GetAnimation(out var index), index, clips["S"].name, animator.GetBool("F")));
		body.SetAnimation("Social", 0, 1); // same category: the trigger forces the switch
		body.SetAnimation("Walking", 2, 1); // ignored
		// The category stays 2, so the force flag is set and the override becomes the first clip,
		// "wave". Walking changed nothing.
		Assert.Equal(("wave", true, true), (clips["S"].name, animator.GetBool("F"), body.IsAnimation(1, 0)));
		character.GetComponent<CharacterPortrait>().Hide();
		// Hiding puts the character back under its home and deactivates it.
		Assert.Equal((home.transform, false), (character.transform.parent, character.activeSelf));
	}

	[Fact]
	public void BodyPartsWithoutTexturesOrWithABadMeshIndexLeaveNothingBehind()
	{
		EngineHost.Reset();
		var home = new GameObject("Home");
		var character = Child(home, "", typeof(CharacterBodyController));
		// Creates count mesh objects named name0, name1 and so on, all under the home object.
		GameObject[] Meshes(string name, int count) => Enumerable.Range(0, count).Select(m => Child(home, $"{name}{m}", typeof(SkinnedMeshRenderer))).ToArray();
		// Head: textured; torso: no textures; legs: mesh 1 exists in the first set only.
		var setup = new RuntimeCharacterSetupData
		{
			csd = new CharacterSetupData { bodyParts = new[] { 0, 1, 2 }.Select(_ => new CharacterSetupData.BodyPart { baseMaterials = new[] { new Material() }, clothMaterialParameterName = "C" }).ToArray() },
			bodyParts = new[]
			{
				new RuntimeCharacterSetupData.RuntimeBodyPartData { partSets = new[] { Meshes("head", 2), Meshes("head", 2) }, partTextures = new[] { new Texture2D(1, 1) } },
				new RuntimeCharacterSetupData.RuntimeBodyPartData { partSets = new[] { Meshes("torso", 2), Meshes("torso", 2) } },
				new RuntimeCharacterSetupData.RuntimeBodyPartData { partSets = new[] { Meshes("legs", 2), Meshes("legs", 1) } },
			},
		};
		var body = character.GetComponent<CharacterBodyController>();
		void Customize() => body.Customize(setup, new PersonAppearance { bodyParts = new[] { 0, 1, 2 }.Select(_ => new PersonAppearance.BodyPart { meshIdx = 1 }).ToArray() });
		Customize();
		EngineHost.Frame(0.01f);
		// The list includes inactive renderers. The head shows mesh 1 from both sets with a
		// texture, and the torso shows both without one. The legs lack mesh 1 in their second set
		// and leave no renderer under the character at all.
		Assert.Equal("head1 head1 torso1:no texture torso1:no texture", string.Join(" ", character.GetComponentsInChildren<SkinnedMeshRenderer>(true)
			.Select(r => r.name + (r.propertyBlock?.GetTexture("C") == null ? ":no texture" : ""))));
		Customize(); // the null legs group is skipped
	}

	[Theory]
	[InlineData(M.NoAd, "btnClose txtNoAds")]
	[InlineData(M.WatchAd, "btnWatchAd:True btnClose")]
	[InlineData(M.Spin, "")]
	[InlineData(M.Timer, "txtTimer btnClose")]
	public void WheelWindowModes(M mode, string shown)
	{
		Game();
		var window = GUIRoot.instance.wheelOfFortune;
		window.Show();
		window.mode = mode;
		// Lists the active parts in a fixed order and adds whether the watch-ad button can be
		// pressed.
		Assert.Equal(shown, string.Join(" ", new[] { "btnWatchAd", "txtTimer", "btnClose", "txtNoAds" }.Select(name => window.genericView.GetTransform(name))
			.Where(t => t.gameObject.activeSelf).Select(t => t.name + (t.name == "btnWatchAd" ? ":" + t.GetComponent<Button>().interactable : ""))));
		window.Close();
		// Close keeps the window shown only in Spin mode; every other mode closes it.
		Assert.Equal(mode == M.Spin, window.IsShown);
	}

	static GameObject Window(params string[] texts)
	{
		// The object is created inactive, so components added later do not start until the caller
		// activates it, by which time the child texts exist.
		var go = Child(null, "", typeof(UIGenericView));
		go.SetActive(false);
		// A name such as "coinsobj/coins" puts the text under the child named before the slash
		// when that child exists, and under the root otherwise.
		foreach (var text in texts) Child(go.transform.Find(text.Split('/')[0])?.gameObject ?? go, text.Split('/').Last(), typeof(Text));
		return go;
	}

	[Fact]
	public void PromoAndLootbox()
	{
		Game();
		var go = Window("header", "description", "discount", "timeleft", "oldprice", "newprice", "bucksobj", "coinsobj", "coinsAndBucks",
			"bucksobj/fitbucks", "coinsobj/coins", "coinsAndBucks/comboBucksCount", "coinsAndBucks/comboCoins");
		var promo = go.AddComponent<PromoView>();
		go.SetActive(true);
		var left = TimeSpan.FromSeconds(65);
		promo.Setup(new PromoPurchases { discount = 40 }, 9.99m, 4.5m, 100, 5, () => left);
		string Text(string name) => promo.genericView.GetComponent<Text>(name).text;
		// A 40 discount shows as "-40%", the price 4.5 as "$4.5" and 5 bucks in the combo text,
		// and the coins-only object stays inactive.
		Assert.Equal(("-40%", "$4.5", "5", false), (Text("discount"), Text("newprice"), Text("comboBucksCount"), go.transform.Find("coinsobj").gameObject.activeSelf));
		EngineHost.Frame(0.1f);
		// 65 seconds left shows as "1m 05s"; the closure is read again on each frame, so changing
		// left below changes the text.
		Assert.Equal("1m 05s", Text("timeleft"));
		left = TimeSpan.Zero;
		EngineHost.Frame(0.1f);
		Assert.Equal("", Text("timeleft"));

		go = Child(null, "Lootbox");
		go.SetActive(false);
		var picture = Child(go, "", typeof(Image), typeof(Animator)).GetComponent<Image>();
		var mesh = Child(go, "", typeof(SkinnedMeshRenderer)).GetComponent<SkinnedMeshRenderer>();
		var box = go.AddComponent<Lootbox2DView>();
		// The textures are set while the object is inactive, so the view has them when it starts.
		Set(box, "_textures2D", new List<LootboxView.TypedTexture> { new LootboxView.TypedTexture { Type = "Daily", Texture = new Texture2D(8, 8) } });
		go.SetActive(true);
		box.Collected += _ => go.name = "Collected";
		box.InitWith(new Lootbox { Type = "Daily" });
		box.SetIsReadyToCollect(true);
		// The lootbox is shown as a 2D picture for its type, with the mesh off.
		Assert.Equal((false, true, false), (mesh.enabled, picture.sprite != null, box.StorageIsFull));
		EngineHost.Advance(3.1f); // opens by itself
		Assert.Equal(("Collected", true, false), (go.name, mesh.enabled, picture.enabled));
	}

	[Theory]
	[InlineData(false, false, "1:True 0:True")] // starts as hidden: showing fades in, hiding fades out
	[InlineData(false, true, "1:True 0:False")] // ... and deactivates when the fade ends
	[InlineData(true, false, "0:True 1:True")]  // inverted: "shown" fades out
	[InlineData(true, true, "0:False 1:True")]
	public void CanvasGroupHiderInversion(bool inverted, bool deactivate, string states)
	{
		EngineHost.Reset();
		var go = Window();
		var group = go.AddComponent<CanvasGroup>();
		group.alpha = 0.5f;
		var hider = go.AddComponent<CanvasGroupHider>();
		Set(hider, "inverted", inverted);
		Set(hider, "deactivate", deactivate);
		go.SetActive(true);
		var log = "";
		foreach (var hidden in new[] { false, true })
		{
			hider.IsHidden = hidden;
			EngineHost.Advance(0.3f);
			log += $" {group.alpha}:{go.activeSelf}";
		}
		Assert.Equal(states, log.Trim());
	}
}

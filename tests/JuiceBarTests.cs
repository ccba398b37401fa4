// The juice bar add-on installs at start and its shop works.
using System.Collections.Generic;
using System.Linq;
using GalraLio.MyGym.Core.Strange.Signals;
using GalraLio.MyGym.Data;
using GalraLio.MyGym.Data.Room;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.MyGym.Logic.Rooms.Facade;
using GalraLio.MyGym.Logic.Rooms.Types;
using GalraLio.MyGym.Logic.Shop.Facade;
using GalraLio.MyGym.Logic.Shop.Items;
using GalraLio.MyGym.Modules.JuiceBar.Shopping;
using GalraLio.MyGym.Modules.JuiceBar.UI.Windows;
using GalraLio.MyGym.Modules.Xmas;
using GalraLio.MyGym.View.UI;
using GalraLio.MyGym.View.UI.WindowTypes;
using Xunit;

/// <summary>
/// Starts the game on its own server to check three things. The juice bar add-on built the juice
/// cafe from four 4x4 blocks. It filled its shop from the shipped config. It opens a shop window
/// bound to that shop. A second test feeds the floor-shop config key straight through
/// RemoteConfiguration, to see how an unknown currency and a floor missing from the default shop
/// are handled.
/// </summary>
public class JuiceBarTests
{
	[Fact]
	public void AddonBuildsTheJuiceCafeFillsItsShopAndShowsItsWindow()
	{
		// using disposes the server when the test ends.
		using var server = GameServer.Start(GameRun.FreePort());
		var view = GameRun.Start(server.Url);
		Assert.True(GameRun.RunUntil(() => GameRun.Logged("Splash hidden.")));

		var room = Assert.IsType<JuiceCafeRoom>(view.Binder.GetInstance<IRoomManager>().Get(RoomType.JuiceCafe));
		Assert.Equal("0,0 4x4 0,1 4x4 1,0 4x4 1,1 4x4", string.Join(" ", room.Blocks.Select(b => $"{b.Position.x},{b.Position.y} {b.Size.x}x{b.Size.y}")));

		// The shipped JuiceBar_FloorShop: floor 101 inherits level and price from the default shop.
		var shop = view.Binder.GetInstance<ShoppingProvider>().Get<JuiceBarShop>();
		Assert.Equal(0.5f, shop.SellCoefficient);
		// Each item reads as id, level requirement and price; floor 201 needs level 9 and costs
		// 300 coins.
		Assert.Equal(new[] { "101 L1 100 Coins", "201 L9 300 Coins" },
			shop.GetItems<FloorShopItem>().Select(item => $"{item.Id} L{item.LevelRequirement} {item.Price}"));

		view.Binder.GetInstance<WindowRequestSignal>().Dispatch(new JuiceBarShopWindowType());
		var window = GUIRoot.instance.windows.GetComponentInChildren<JuiceBarShopWindow>(true);
		Assert.True(window.IsShown);
		Assert.Same(shop, window.ViewModel.ShownShop);
		Assert.Equal(Loc.Get("shopJuiceBar"), window.ViewModel.TitleText);
		// The window shows no categories but offers customizing the juice cafe.
		Assert.Empty(window.ViewModel.Categories);
		Assert.True(window.ViewModel.IsCustomizeAvailable);
		Assert.Equal(RoomType.JuiceCafe, window.ViewModel.CustomizedRoom);
	}

	/// <summary>The config as the remote configuration fills it from its key.</summary>
	static JuiceBarConfig Configure(string json)
	{
		// The config gets a currency factory and the game's data tables before it is configured.
		var config = new JuiceBarConfig { CurrencyFactory = new CurrencyFactory(), DataTables = DataTables.instance };
		var configuration = new RemoteConfiguration();
		configuration.RegisterObjectToConfigure(config);
		configuration.Apply(new Dictionary<string, string> { { "JuiceBar_FloorShop", json } });
		return config;
	}

	[Fact]
	public void PriceInAnUnknownCurrencyFallsBackToCoinsWithTheErrorLogged()
	{
		// The log is cleared under its lock, so the single error asserted below comes from this
		// config alone.
		lock (GameRun.Log) GameRun.Log.Clear();
		// Floor 999 inherits from the default shop, which has no such floor: it is dropped.
		var config = Configure("[{\"id\":999,\"inheritFromDefaultShop\":true},{\"id\":301,\"price\":{\"currency\":\"Gems\",\"amount\":40}}]");

		// Only floor 301 remains, and its price of 40 Gems becomes 40 Coins.
		Assert.Equal("40 Coins", Assert.Single(config.FloorsShop).PriceConfig.Price.ToString());
		// Exactly one log line, naming the unknown currency.
		lock (GameRun.Log) Assert.Contains("Gems", Assert.Single(GameRun.Log));
	}
}

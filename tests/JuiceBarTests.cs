// Issue 7: the juice bar add-on.
using System.Linq;
using GalraLio.MyGym.Data.Room;
using GalraLio.MyGym.Logic.Core;
using GalraLio.MyGym.Logic.Rooms.Facade;
using GalraLio.MyGym.Logic.Rooms.Types;
using GalraLio.MyGym.Logic.Shop.Facade;
using GalraLio.MyGym.Logic.Shop.Items;
using GalraLio.MyGym.Modules.JuiceBar.Shopping;
using GalraLio.MyGym.Modules.JuiceBar.UI.Windows;
using GalraLio.MyGym.Modules.Xmas;
using GalraLio.MyGym.Core.Strange.Signals;
using GalraLio.MyGym.View.UI.WindowTypes;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class JuiceBarTests
{
	readonly ITestOutputHelper output;
	public JuiceBarTests(ITestOutputHelper output) { this.output = output; }

	[Fact]
	public void Scratch()
	{
		using var server = GameServer.Start(GameRun.FreePort());
		var view = GameRun.Start(server.Url);
		Assert.True(GameRun.RunUntil(() => GameRun.Logged("Splash hidden.")));
		var b = view.Binder;
		var cfg = b.GetInstance<JuiceBarConfig>();
		output.WriteLine("floors: " + string.Join(",", cfg.FloorsShop?.Select(f => f == null ? "null" : f.Id + ":" + f.LevelRequirement + ":" + f.PriceConfig?.Price?.Type + f.PriceConfig?.Price?.Amount) ?? new string[0]));
		var room = b.GetInstance<IRoomManager>().Get(RoomType.JuiceCafe);
		output.WriteLine("room: " + room?.GetType() + " blocks " + room?.Blocks.Count + " " + string.Join(";", room?.Blocks.Select(x => x.ToString()) ?? new string[0]));
		var shop = b.GetInstance<ShoppingProvider>().Get<JuiceBarShop>();
		output.WriteLine("shop: " + shop + " items " + shop?.GetItems<ShopItem>().Count() + " sell " + shop?.SellCoefficient);
		b.GetInstance<WindowRequestSignal>().Dispatch(new JuiceBarShopWindowType());
		GameRun.RunUntil(() => false, 0.3f);
		var w = GalraLio.MyGym.View.UI.GUIRoot.instance.windows.GetComponentInChildren<JuiceBarShopWindow>(true);
		output.WriteLine("window shown " + w?.IsShown + " title " + w?.ViewModel.TitleText + " cust " + w?.ViewModel.IsCustomizeAvailable + " shop " + w?.ViewModel.ShownShop);
		foreach (var l in GameRun.Log.Where(l => l.Contains("rror") || l.Contains("xception"))) output.WriteLine(l);
	}
}

using System.Collections.Generic;
using System.Linq;
using GalraLio.MyGym.Logic.Core.Saves.Data.Components;
using GalraLio.MyGym.Logic.PlayerProfile;
using GalraLio.MyGym.Logic.Rooms.Facade;
using GalraLio.MyGym.Logic.Rooms.Types;
using GalraLio.MyGym.Logic.Storables;
using Newtonsoft.Json;

namespace GalraLio.MyGym.Logic.JuiceBar.Facade
{
	[SaveComponent("JuiceBarData")]
	public class JuiceBarSaveModel : IComponentSave
	{
		[JsonProperty("trees")] public Dictionary<int, FruitTree> Trees { get; set; } = new Dictionary<int, FruitTree>();
		[JsonProperty("orders")] public List<JuiceOrder> Orders { get; set; } = new List<JuiceOrder>();
		[JsonProperty("juices")] public List<StorableType> Juices { get; set; } = new List<StorableType>();
	}

	/// <summary>
	/// The juice bar: its fruit trees, the juices it knows and the orders being made. The feature
	/// opens with the juice café room.
	/// </summary>
	public class LogicJuiceBar : PersistentLogic<JuiceBarSaveModel>
	{
		[Inject]
		public IRoomManager RoomManager { get; set; }

		[Inject]
		public IPlayerProfileManager PlayerProfile { get; set; }

		public CanUseFeatureResult CanUseMyFeature
		{
			get { return RoomManager.Get<JuiceCafeRoom>().GetFeatureState(PlayerProfile.level); }
		}

		public Dictionary<int, FruitTree> FruitTrees
		{
			get { return data.Trees; }
		}

		public List<JuiceOrder> Orders
		{
			get { return data.Orders; }
		}

		/// <summary>
		/// One entry per finished order.
		/// </summary>
		public IEnumerable<StorableType> UncollectedJuices
		{
			get { return Orders.Where(order => order.Time.SecondsToFinish <= 0).Select(order => order.Juice); }
		}

		/// <summary>
		/// Fruits of the trees the bar owns, each kind once.
		/// </summary>
		public List<StorableType> availableFruits
		{
			get { return FruitTrees.Values.Select(tree => tree.Definition.type).Distinct().ToList(); }
		}

		public List<StorableType> availableJuices
		{
			get { return data.Juices; }
		}

		protected override void OnPostLoad(float offlineSeconds)
		{
			foreach (var order in Orders)
			{
				order.Time.FastForward(offlineSeconds);
			}
		}
	}
}

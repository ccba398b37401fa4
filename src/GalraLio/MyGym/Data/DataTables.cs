using System.Collections.Generic;
using GalraLio.MyGym.Data.Estate;
using GalraLio.MyGym.Logic.WheelOfFortune;
using UnityEngine;

namespace GalraLio.MyGym.Data
{
	/// <summary>
	/// The game's data tables. Each table is read on first use from the JSON text asset
	/// Resources/Data/&lt;Table&gt; and kept; a missing table throws when it is first read.
	/// </summary>
	public class DataTables
	{
		private static DataTables current;

		/// <summary>
		/// The one set of tables; bind it with ToValue(DataTables.instance) so injected and static
		/// readers share it.
		/// </summary>
		public static DataTables instance
		{
			get { return current ?? (current = new DataTables()); }
		}

		private readonly Parser parser = new Parser();

		private BalanceData balance;
		private Dictionary<int, EstateType> estates;
		private Dictionary<SportsmanType, SportsmanData> sportsmenTable;
		private List<InteriorShopConfig> floors;
		private RewardedVideosPlacements placements;
		private List<WheelItemConfig> wheelItemsTable;
		private List<SportResourceConfig> sportResourcesTable;

		public BalanceData balanceData
		{
			get { return Read(ref balance, "BalanceData"); }
		}

		/// <summary>
		/// Estate types by id.
		/// </summary>
		public Dictionary<int, EstateType> estateTypes
		{
			get { return Read(ref estates, "EstateTypes"); }
		}

		public Dictionary<SportsmanType, SportsmanData> sportsmen
		{
			get { return Read(ref sportsmenTable, "Sportsmen"); }
		}

		/// <summary>
		/// The default shop's floors; add-on shops inherit entries from it by Id.
		/// </summary>
		public List<InteriorShopConfig> FloorShop
		{
			get { return Read(ref floors, "FloorShop"); }
		}

		public RewardedVideosPlacements RewardedVideosPlacements
		{
			get { return Read(ref placements, "RewardedVideosPlacements"); }
		}

		/// <summary>
		/// The slots of the wheel of fortune, in wheel order.
		/// </summary>
		public List<WheelItemConfig> wheelItems
		{
			get { return Read(ref wheelItemsTable, "WheelItems"); }
		}

		/// <summary>
		/// Sport resources sold in the default shop.
		/// </summary>
		public List<SportResourceConfig> sportResources
		{
			get { return Read(ref sportResourcesTable, "SportResources"); }
		}

		private T Read<T>(ref T table, string name) where T : class
		{
			if (table == null)
			{
				var asset = Resources.Load<TextAsset>("Data/" + name);
				if (asset == null)
				{
					throw new System.IO.FileNotFoundException("Data table not found: Resources/Data/" + name);
				}
				table = parser.ParseJson<T>(asset.text);
			}
			return table;
		}
	}
}

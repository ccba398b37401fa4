namespace GalraLio.MyGym.Logic.WheelOfFortune
{
	using System.Collections.Generic;
	using System.Linq;
	using Data;

	/// <summary>
	/// One wheel item per wheel item config of the data tables, passed through every registered
	/// modifier in registration order.
	/// </summary>
	public class WheelItemsProvider : IWheelItemsProvider
	{
		[Inject]
		public WheelItemsFactory Factory { get; set; }

		private readonly List<IWheelItemsModifier> modifiers = new List<IWheelItemsModifier>();

		public List<WheelItem> GetItems()
		{
			var items = DataTables.instance.wheelItems.Select(Factory.CreateItem).ToList();
			foreach (var modifier in modifiers)
			{
				items = modifier.Modify(items);
			}

			return items;
		}

		public void RegisterWheelItemsModifier(IWheelItemsModifier modifier)
		{
			modifiers.Add(modifier);
		}
	}
}

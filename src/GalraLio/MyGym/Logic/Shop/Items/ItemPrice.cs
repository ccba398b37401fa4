using System.Collections.Generic;
using GalraLio.MyGym.Logic.Currencies;

namespace GalraLio.MyGym.Logic.Shop.Items
{
	/// <summary>
	/// What something costs: one or more currency amounts, all paid together.
	/// </summary>
	public class ItemPrice
	{
		public ItemPrice(params Currency[] parts)
		{
			Parts = new List<Currency>(parts);
		}

		public List<Currency> Parts { get; private set; }

		public override string ToString()
		{
			return string.Join(" + ", Parts);
		}
	}
}

using System;
using System.Collections.Generic;

namespace Galralio.Base.Utils
{
	/// <summary>
	/// Picks items at random with chances proportional to their weights.
	/// </summary>
	public class WeightedMap<T>
	{
		private readonly Random random;
		private readonly List<KeyValuePair<T, int>> items = new List<KeyValuePair<T, int>>();
		private int totalWeight;

		public WeightedMap(Random random)
		{
			this.random = random;
		}

		/// <summary>
		/// Items with a weight of zero or less are never picked.
		/// </summary>
		public void Add(T item, int weight)
		{
			if (weight <= 0)
			{
				return;
			}
			items.Add(new KeyValuePair<T, int>(item, weight));
			totalWeight += weight;
		}

		/// <summary>
		/// Returns default(T) when nothing can be picked.
		/// </summary>
		public T Get()
		{
			var roll = totalWeight > 0 ? random.Next(totalWeight) : 0;
			foreach (var item in items)
			{
				if (roll < item.Value)
				{
					return item.Key;
				}
				roll -= item.Value;
			}
			return default(T);
		}
	}
}

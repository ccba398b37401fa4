using System;
using GalraLio.MyGym.Core.Timer;
using GalraLio.MyGym.Logic.Storables;
using Newtonsoft.Json;

namespace GalraLio.MyGym.Logic.JuiceBar
{
	public class FruitTreeDefinition
	{
		[JsonProperty("type")] public StorableType type;
		[JsonProperty("cap")] public int cap;
		[JsonProperty("growSeconds")] public int growSeconds;
	}

	/// <summary>
	/// A tree of the juice bar's garden: one fruit grows every growSeconds after the last harvest,
	/// up to the tree's cap.
	/// </summary>
	public class FruitTree
	{
		[JsonProperty("definition")] public FruitTreeDefinition Definition { get; set; }
		[JsonProperty("harvested")] public DateTime lastHarvest { get; set; }

		[JsonIgnore]
		public int Fruits
		{
			get { return (int)Math.Min(Definition.cap, (DateTime.UtcNow - lastHarvest).TotalSeconds / Definition.growSeconds); }
		}

		[JsonIgnore]
		public bool IsAtCap
		{
			get { return Fruits >= Definition.cap; }
		}
	}

	/// <summary>
	/// A juice being made; it waits for collection once Time has run out.
	/// </summary>
	public class JuiceOrder
	{
		[JsonProperty("juice")] public StorableType Juice { get; set; }
		[JsonProperty("time")] public TimerFloat Time { get; set; }
	}
}

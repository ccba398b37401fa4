using System;
using Newtonsoft.Json;

namespace GalraLio.MyGym.Logic.SportAgency
{
	/// <summary>
	/// A sportsman put up for sale by the agency; the sale completes at endTime.
	/// </summary>
	public class SellSlot
	{
		[JsonProperty("end")] public DateTime endTime;

		[JsonIgnore]
		public bool complete
		{
			get { return DateTime.UtcNow >= endTime; }
		}
	}
}

using GalraLio.MyGym.Data;
using Newtonsoft.Json;

namespace GalraLio.MyGym.Logic.Persons
{
	/// <summary>
	/// A member of the sport club. While training for a higher grade, nextSportsmanType holds the
	/// grade being trained for.
	/// </summary>
	public class PersonSportsman : Person
	{
		[JsonProperty("type")]
		public SportsmanType sportsmanType { get; set; }

		[JsonProperty("next")]
		public SportsmanType? nextSportsmanType { get; set; }

		[JsonIgnore]
		public SportsmanType currentOrNextSportsmanType
		{
			get { return nextSportsmanType ?? sportsmanType; }
		}
	}
}

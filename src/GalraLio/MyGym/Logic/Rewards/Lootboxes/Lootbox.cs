namespace GalraLio.MyGym.Logic.Rewards.Lootboxes
{
	/// <summary>
	/// A reward box; Type selects how its views draw it.
	/// </summary>
	public class Lootbox
	{
		public string Type { get; set; }
	}
}

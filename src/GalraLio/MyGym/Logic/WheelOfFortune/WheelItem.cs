/*
 * Plain wheel slot holding the item kind, its reward and its selection weight.
 */
namespace GalraLio.MyGym.Logic.WheelOfFortune
{
	using Rewards;

	public class WheelItem {
		public WheelItemType Type { get; set; }
		public Reward Reward { get; set; }
		public int Weight { get; set; }
	}
}

/*
 * Holds one wheel entry: its item type, the reward it grants and its weight.
 */
using GalraLio.MyGym.Logic.Rewards;

namespace GalraLio.MyGym.Logic.WheelOfFortune
{
    public class WheelItem
    {
        public WheelItemType Type { get; set; }
        public Reward Reward { get; set; }
        public int Weight { get; set; }
    }
}

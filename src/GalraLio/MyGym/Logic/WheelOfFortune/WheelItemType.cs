/*
 * Lists the categories a wheel item can belong to.
 */
using GalraLio.MyGym.Logic.Common;
using GalraLio.MyGym.Logic.Rewards;
using GalraLio.MyGym.Logic.Shop;

namespace GalraLio.MyGym.Logic.WheelOfFortune
{
    public enum WheelItemType
    {
        Currency,
        Juice,
        Fruit,
        SportResource,
        Expand,
        Storage,
        Repair,
    }
}

/*
 * Lists the kinds of wheel items, numbered from zero in declaration order.
 */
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

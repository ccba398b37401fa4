/*
 * Lets a component transform the wheel item list and return the result.
 */
using System.Collections.Generic;

namespace GalraLio.MyGym.Logic.WheelOfFortune
{
    public interface IWheelItemsModifier
    {
        List<WheelItem> Modify(List<WheelItem> items);
    }
}

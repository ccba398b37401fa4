/*
 * A contract for a step that takes a wheel item list and returns a list.
 */
using System.Collections.Generic;

namespace GalraLio.MyGym.Logic.WheelOfFortune
{
    public interface IWheelItemsModifier
    {
        List<WheelItem> Modify(List<WheelItem> items);
    }
}

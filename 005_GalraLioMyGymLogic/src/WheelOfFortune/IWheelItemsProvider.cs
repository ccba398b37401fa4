/*
 * A contract for a source of wheel items that accepts registered list modifiers.
 */
using System.Collections.Generic;

namespace GalraLio.MyGym.Logic.WheelOfFortune
{
    public interface IWheelItemsProvider
    {
        List<WheelItem> GetItems();
        void RegisterWheelItemsModifier(IWheelItemsModifier modifier);
    }
}

/*
 * Supplies the current wheel items and accepts modifiers that can adjust them.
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

/*
 * Declares a HudElement kind that adds no members of its own.
 */
namespace GalraLio.MyGym.View.UI.HUD.Elements.Counters
{
    public class HudCurrencyCounter : HudElement
    {
    }
}

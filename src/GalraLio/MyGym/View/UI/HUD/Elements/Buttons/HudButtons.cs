/*
 * Declares two HudElement kinds that add no members of their own.
 */
namespace GalraLio.MyGym.View.UI.HUD.Elements.Buttons
{
    public class BackHudButton : HudElement
    {
    }

    public class CurrencyHudButton : HudElement
    {
    }
}

/*
 * Command that switches the HUD's global view on or off. It does nothing if GUIRoot, its hud or
 * its strategy is missing.
 */
using strange.extensions.command.impl;
using GalraLio.MyGym.View.UI;

namespace GalraLio.MyGym.Core.Strange.Commands
{
    public class SetHudGlobalViewModeCommand : Command
    {
        [Inject]
        public bool SwitchToGlobalView { get; set; }

        public override void Execute()
        {
            GUIRoot.instance?.hud?.ModeSelectStrategy?.SetGlobalView(SwitchToGlobalView);
        }
    }
}

/*
 * Command that hides the splash without waiting for the hide to finish, by passing a null
 * callback, and then stops the startup stopwatch.
 */
using GalraLio.MyGym.Core.Custom;
using GalraLio.MyGym.Core.Sessions;
using strange.extensions.command.impl;
using GalraLio.MyGym.View.UI;

namespace GalraLio.MyGym.Core.Strange.Commands.Technical
{
    public class RemoveSplashAsyncCommand : Command
    {
        [Inject]
        public ISplash Splash { get; set; }        

        [Inject]
        public StartupWatch StartupWatch { get; set; }        

        public override void Execute()
        {
            Splash.Hide(null);
            StartupWatch.Stop();
        }
    }
}

/*
 * Command that keeps its command chain waiting by calling Retain until the analytics
 * initialization finishes, then calls Release.
 */
using strange.extensions.command.impl;
using GalraLio.MyGym.Core.Analytics;

namespace GalraLio.MyGym.Core.Strange.Commands.Technical
{
    public class InititalizeAnalyticsCommand : Command
    {
        [Inject]
        public IAnalytics AnalyticsManager { get; set; }

        public override async void Execute()
        {
            Retain();
            await AnalyticsManager.InitAsync();
            Release();
        }
    }
}

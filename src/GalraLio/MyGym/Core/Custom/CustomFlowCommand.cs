/*
 * Drives module flow from one Info key: FlowBinder resolves it to a module, and a start key
 * dispatches that module's Emitter signal only while no module whose Id it IsSet is still not
 * Ready. Any other key marks the module Ready, then starts each not-started module whose IsSet Ids
 * are now all Ready, and dispatches releaseEmitterType once every module is Ready. HasStart and
 * Ready on shared modules block repeats.
 */
using System;
using System.Linq;
using strange.extensions.command.impl;
using strange.extensions.signal.impl;

namespace GalraLio.MyGym.Core.Custom
{
    public class CustomFlowCommand : Command
    {
        [Inject]
        public string Info { get; set; }

        [Inject]
        public CustomFlowBinder FlowBinder { get; set; }

        public override void Execute()
        {
            var emitterModule = FlowBinder.GetModule(Info);
            if (emitterModule == null) return;

            if (emitterModule.StartKey.Equals(Info))
            {
                // Already started, so a second start key dispatches nothing.
                if (emitterModule.HasStart) return;

                if (FlowBinder.Modules.Any(mod => !mod.Value.Ready && emitterModule.IsSet(mod.Value.Id)))
                {
                    return;
                }

                emitterModule.HasStart = true;
                (injectionBinder.GetInstance(emitterModule.Emitter) as Signal)?.Dispatch();
            }
            else
            {
                if (emitterModule.Ready) return;

                // Set before the scan so this module counts as Ready below.
                emitterModule.Ready = true;

                var nextModules = FlowBinder.Modules.Where(entry => entry.Value.IsSet(emitterModule.Id) && !entry.Value.HasStart);
                foreach (var nextModuleKeyValuePair in nextModules)
                {
                    var nextModule = nextModuleKeyValuePair.Value;
                    if (!FlowBinder.Modules.Any(entry => nextModule.IsSet(entry.Value.Id) && !entry.Value.Ready))
                    {
                        nextModule.HasStart = true;
                        (injectionBinder.GetInstance(nextModule.Emitter) as Signal)?.Dispatch();
                    }
                }

                if (FlowBinder.Modules.All(entry => entry.Value.Ready) && FlowBinder.releaseEmitterType != null)
                {
                    (injectionBinder.GetInstance(FlowBinder.releaseEmitterType) as Signal)?.Dispatch();
                }
            }
        }
    }
}

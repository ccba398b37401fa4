/*
 * Preparation command that runs the base preparation and then prepares the injected in-app
 * purchases processor.
 */
using GalraLio.MyGym.Core;
using GalraLio.MyGym.Logic.Shop.Facade;

namespace GalraLio.MyGym.Core.Strange.Commands
{
    public class PrepareGameLogicCommand : PrepareBaseLogicCommand
    {
        [Inject]
        public InAppPurchasesProcessor InAppPurchasesProcessor { get; set; }

        public override void Execute()
        {
            base.Execute();
            InAppPurchasesProcessor.Prepare();
        }
    }
}

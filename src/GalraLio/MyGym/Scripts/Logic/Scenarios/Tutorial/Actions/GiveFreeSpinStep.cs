/*
 * Tutorial step that grants a free spin and finishes immediately; the wheel presenter's UpdateView
 * then offers that spin as a free spin.
 */
namespace GalraLio.MyGym.Scripts.Logic.Scenarios.Tutorial.Actions
{
    using MyGym.Logic.Facades;
    using MyGym.Logic.Scenarios.Tutorial;

    public class GiveFreeSpinStep : TutorialStep {
        [Inject]
        public LogicWheelOfFortune WheelOfFortune { get; set; }

        public override void OnEnter() {
            base.OnEnter();

            WheelOfFortune.GiveFreeSpin();

            Finish();
        }
    }
}

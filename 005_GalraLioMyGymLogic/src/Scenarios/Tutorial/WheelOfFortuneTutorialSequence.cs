/*
 * Tutorial sequence for the wheel-of-fortune unlock. It is needed whenever the injected wheel
 * logic reports that the wheel is available. Init succeeds only if a scene object named
 * WheelOfFortuneBase exists.
 */
namespace GalraLio.MyGym.Logic.Scenarios.Tutorial
{
    using GalraLio.MyGym.Logic.Facades;
    using UnityEngine;

    public class WheelOfFortuneTutorialSequence : TutorialSequence
    {
        [Inject]
        public LogicWheelOfFortune LogicWheelOfFortune { get; set; }

        public override string Id => "TutorSequenceWheelOfFortuneUnlock";

        public override bool IsNeeded => this.LogicWheelOfFortune.IsAvailable;

        override public bool Init()
        {
            return GameObject.Find("WheelOfFortuneBase") != null;
        }
    }
}

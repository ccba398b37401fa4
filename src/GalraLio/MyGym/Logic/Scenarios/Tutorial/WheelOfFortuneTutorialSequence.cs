/*
 * Defines the tutorial sequence for unlocking the wheel. It is needed once the wheel logic reports
 * the player's level high enough, and it can start only when a scene object with a fixed name
 * exists.
 */
using strange.extensions.injector.api;

using UnityEngine;

using UnityEngine.Events;

using UnityEngine.EventSystems;



using GalraLio.MyGym.Logic.Core;
using GalraLio.MyGym.Logic.Facades;
using GalraLio.MyGym.Logic.Rewards;

using GalraLio.MyGym.View;


using GalraLio.MyGym.View.UI;
using GalraLio.MyGym.View.UI.HUD;
using GalraLio.MyGym.View.UI.WindowTypes;

namespace GalraLio.MyGym.Logic.Scenarios.Tutorial
{
    public class WheelOfFortuneTutorialSequence : TutorialSequence
    {
        [Inject]
        public LogicWheelOfFortune LogicWheelOfFortune { get; set; }

        public override string Id => "TutorSequenceWheelOfFortuneUnlock";

        public override bool IsNeeded => LogicWheelOfFortune.IsAvailable;

        public override bool Init()
        {
            // GameObject.Find returns only active objects, so an inactive or absent wheel base
            // makes Init report false.
            return GameObject.Find("WheelOfFortuneBase") != null;
        }
    }
}

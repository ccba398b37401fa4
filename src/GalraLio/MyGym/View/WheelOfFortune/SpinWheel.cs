/*
 * Animates the wheel's rotation to the slot chosen by the wheel logic, then reports that slot.
 * Spin turns the weighted index into a target angle two full turns back plus the slot's offset. A
 * coroutine then eases the z rotation along a randomly picked curve, snaps to the target, sends
 * "GetPrize" to the state machine and invokes actionItemSelected.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using JetBrains.Annotations;

using strange.extensions.mediation.impl;

using GalraLio.MyGym.Logic.Facades;

using UnityEngine;

namespace GalraLio.MyGym.View.WheelOfFortune
{
    public class SpinWheel : strange.extensions.mediation.impl.View
    {
        #region Inspector variables

        public List<Sprite> prizeIcon;
        public List<int> prizeValue;
        public int itemNumber;
        public int wheelSize = 0;
        public List<AnimationCurve> animationCurves;
        public PlayMakerFSM FSM;

        #endregion

        [Inject] public LogicWheelOfFortune WheelOfFortune { get; set; }

        #region Private variables

        /// <summary>
        /// True only while the rotation coroutine is running.
        /// </summary>
        public bool spinning;
        private float anglePerItem;
        private int spinScale;

        #endregion

        #region Basic methods

        // Use this for initialization
        protected override void Start()
        {
            base.Start();
            spinning = false;
            // wheelSize must be set above zero in the inspector; with 8 slots each slot spans 45
            // degrees.
            anglePerItem = 360f / wheelSize;
        }

        #endregion

        #region UI methods

        [UsedImplicitly]
        public void Spin()
        {
           
            spinScale = 1;
            itemNumber = WheelOfFortune.Spin();
            // Example with 45 degrees per slot and item 3: -720 + 135 gives -585, which is two
            // turns plus the slot offset.
            float maxAngle = -720 * spinScale + itemNumber * anglePerItem;
            StartCoroutine(SpinTheWheel(2 * spinScale, maxAngle));
        }

        #endregion

        #region Private methods

        private IEnumerator SpinTheWheel(float time, float maxAngle)
        {
            spinning = true;
            float timer = 0.0f;
            float startAngle = transform.eulerAngles.z;
            // The target becomes relative to the current angle, so a curve value of 1 lands on the
            // absolute target.
            maxAngle -= startAngle;
            // Requires at least one curve in animationCurves, since the random index is used to
            // read the list.
            int animationCurveNumber = UnityEngine.Random.Range(0, animationCurves.Count);
            while (timer < time)
            {
                float angle = maxAngle * animationCurves[animationCurveNumber].Evaluate(timer / time);
                transform.eulerAngles = new Vector3(0.0f, 0.0f, angle + startAngle);
                timer += GalraLio.Time.deltaTime;
                yield return 0;
            }

            // The final snap sets the exact target no matter how the last frame's timing fell.
            transform.eulerAngles = new Vector3(0.0f, 0.0f, maxAngle + startAngle);
            spinning = false;
            FSM.SendEvent("GetPrize");
            actionItemSelected?.Invoke(itemNumber);
        }

        #endregion

        public Action<int> actionItemSelected;
    }
}

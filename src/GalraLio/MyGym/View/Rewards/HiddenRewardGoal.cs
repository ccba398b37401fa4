/*
 * A RewardGoal that stays hidden until an animation starts. Its parent object then slides in from
 * the left, stays visible until hideTime passes, slides back out and deactivates. hideTime is
 * shared by three members: OnAnimationStart sets or extends it, Punch keeps it at least 0.7 s past
 * each hit, and the coroutine polls it every frame. Arriving items therefore keep the goal on
 * screen.
 */
using System;
using System.Collections;
using InspectorHelpers;
using JetBrains.Annotations;
using GalraLio;
using UnityEngine;
namespace GalraLio.MyGym.View.Rewards
{
    public class HiddenRewardGoal : RewardGoal
    {
        public override bool IsHidden => true;
        [SerializeField, EditorAssigned, UnityEngine.Range(0.05f, 1f)] protected float showTime = 0.1f;
        [SerializeField, EditorAssigned] protected float leftOffset = 150;
        [SerializeField, EditorAssigned] protected GameObject parentObject;
        private float showTimeAfterPunchSeconds = 0.7f;
        private float minimumShowTime = 2f;
        private float hideTime;
        public override void OnAnimationStart()
        {
            base.OnAnimationStart();
            if(parentObject.activeSelf)
                hideTime = Math.Min(Time.time + 3f, hideTime + minimumShowTime);
            else
            {
                hideTime = (Time.time + minimumShowTime);
                // The goal position is taken from this transform when the goal appears, so flying
                // items aim at its shown location.
                GoalPosition = transform.position;
                var pos = parentObject.transform.localPosition;
                // The parent is shifted left by leftOffset, then tweened back to its original
                // local position.
                parentObject.transform.localPosition = pos - Vector3.right * leftOffset;
                LeanTween.moveLocal(parentObject, pos, showTime);
                parentObject.SetActive(true);
                StartCoroutine(DelayedHideCoroutine());
            }
        }
        public override void Init()
        {
            parentObject.SetActive(false);
        }
        public override void Punch()
        {
            base.Punch();
            hideTime = Math.Max(Time.time + showTimeAfterPunchSeconds, hideTime);
        }
        private IEnumerator DelayedHideCoroutine()
        {
            while(Time.time <= hideTime)
                yield return null;
            // Unity's destroyed-object check. It stops the hide if the parent was destroyed while
            // waiting.
            if(!parentObject)
                yield break;
            var position = parentObject.transform.localPosition;
            LeanTween.moveLocal(parentObject, position - Vector3.right * leftOffset, showTime).setOnComplete(() =>
            {
                if(!parentObject)
                    return;
                // The original position is restored after sliding out, so the next show starts
                // from the same spot.
                parentObject.transform.localPosition = position;
                parentObject.SetActive(false);
            });
        }
    }
}

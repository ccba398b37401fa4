/*
 * Moves one reward icon along a curved spline from its spawn point to a RewardGoal while fading it
 * in. On arrival it punches the goal and destroys itself. The owner calls SetSprite and Init
 * before Go. Init supplies the goal, the icon's index among its siblings and the reward options.
 * The index staggers the start, and it selects the single icon that finishes the goal's animation.
 */
using System;
using InspectorHelpers;
using JetBrains.Annotations;
using GalraLio.Utils;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;
namespace GalraLio.MyGym.View.Rewards
{
    [RequireComponent(typeof(CanvasGroup))]
    public class FlyingRewardItem : MonoBehaviour
    {
        [HeaderAttribute("General"), SerializeField, EditorAssigned, UnityEngine.Range(0.1f, 2f), UnityEngine.Tooltip("Total move time")]
        protected float time = 0.3f;
        [SerializeField, EditorAssigned, UnityEngine.Range(0.1f, 1.3f), UnityEngine.Tooltip("Scale coefficient for each fx element")]
        protected float scale = 1f;
        [SerializeField, EditorAssigned] protected Image icon;
        [Header("Curves")][SerializeField, EditorAssigned] protected AnimationCurve moveCurve;
        [SerializeField, EditorAssigned] protected AnimationCurve alphaCurve;
        [SerializeField, EditorAssigned, UnityEngine.Range(0.005f, 0.2f), UnityEngine.Tooltip("Time between starts of single fx elements")]
        protected float delay;
        [SerializeField, EditorAssigned, MinMaxSlider(0, 50)] protected Vector2 deviationRange;

        private RewardGoal goal;
        private int index;
        private Logic.Rewards.RewardOptions _rewardOptions;
        public void SetSprite(Sprite sprite)
        {
            icon.sprite = sprite;
        }
        public void Init(RewardGoal goal, int index, Logic.Rewards.RewardOptions rewardOptions)
        {
            this.goal = goal;
            this.index = index;
            _rewardOptions = rewardOptions;
        }
        public void Go()
        {
            var from = transform.position;
            // Keeps its own z and takes only x and y from the goal.
            var to = new Vector3(goal.GoalPosition.x, goal.GoalPosition.y, from.z);
            // A random offset inside a circle whose radius is drawn via deviationRange.FromRange()
            // bends the path through a different middle point for each icon.
            var insideUnitCircle = Random.insideUnitCircle * deviationRange.FromRange();
            transform.localScale = new Vector3(scale, scale, scale);
            var middle = from + new Vector3(insideUnitCircle.x, insideUnitCircle.y);
            // From and to are repeated because LTSpline treats the first and last points as
            // control points, so the path still starts at from and ends at to.
            LeanTween.move(gameObject, new LTSpline(new[] {from, from, middle, to, to}), time)
                         .setDelay(delay * index)
                         .setEase(moveCurve)
                         .setOnComplete(() =>
                        {
                            goal.Punch();
            	Destroy(gameObject);
            	// Only index 0 finishes the goal animation. Its delay is zero, so it lands first.
            	if(index == 0)
            	{
                        if(_rewardOptions==null)
                            return;
            	    goal.FinishAnimation(_rewardOptions);
                        // Cleared so the options are passed to FinishAnimation at most once.
                        _rewardOptions = null;
            	}
            });
            var group = GetComponent<CanvasGroup>();
            group.alpha = 0f;
            // The fade has no index delay, so staggered icons fade in while they wait to move.
            LeanTween.alphaCanvas(group, 1f, time).setEase(alphaCurve);
        }
    }
}

using System;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.MyGym.Logic.Rewards;
using GalraLio.MyGym.Logic.Rewards.Types;
using UnityEngine;

namespace GalraLio.MyGym.View.Rewards
{
    /// <summary>
    /// On-screen target that flying reward icons of its reward type (and currency) head for.
    /// </summary>
    public class RewardGoal : MonoBehaviour
    {
        [SerializeField]
        protected RewardType rewardType;

        /// <summary>
        /// Checked only for currency rewards.
        /// </summary>
        [SerializeField]
        protected CurrencyType currencyType;

        [SerializeField]
        protected float punchScale = 1.2f;

        [SerializeField]
        protected float punchTime = 0.2f;

        public virtual bool IsHidden => false;

        public Vector3 GoalPosition { get; protected set; }

        public int PunchCount { get; private set; }

        /// <summary>
        /// Raised, and then cleared, when the animation of the current reward finishes.
        /// </summary>
        public event Action<RewardOptions> OnAnimationCompleted;

        public virtual void Init()
        {
            GoalPosition = transform.position;
        }

        public bool CanAccept(Reward reward)
        {
            if (reward.Type != rewardType) return false;
            return !(reward is CurrencyReward currencyReward) || currencyReward.CurrencyType == currencyType;
        }

        public virtual void OnAnimationStart()
        {
            GoalPosition = transform.position;
        }

        /// <summary>
        /// A flying item has arrived: the goal jumps to punchScale and shrinks back.
        /// </summary>
        public virtual void Punch()
        {
            PunchCount++;
            LeanTween.scale(gameObject, Vector3.one, punchTime).setFrom(Vector3.one * punchScale);
        }

        public void FinishAnimation(RewardOptions options)
        {
            // Cleared before raising so a callback that starts the next reward is not called for
            // it again.
            var completed = OnAnimationCompleted;
            OnAnimationCompleted = null;
            completed?.Invoke(options);
        }
    }
}

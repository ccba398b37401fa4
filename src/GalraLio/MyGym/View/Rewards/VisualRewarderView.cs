/*
 * Animates reward grants in the scene. Each reward becomes RewardVisualOptions (amount text, icon,
 * particle count and material) from serialized option lists. That result drives flying icons to a
 * RewardGoal, a pop-up, or a particle explosion. Start splits every RewardGoal into visible and
 * hidden lists and initializes each. GiveRewardWithParticles prefers an active visible goal and
 * falls back to hidden ones. The caller's callback runs from the goal's OnAnimationCompleted
 * event. Screen points become local points of this RectTransform through the assigned camera.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using JetBrains.Annotations;
using GalraLio.InspectorHelpers;
using GalraLio.MyGym.Logic.Rewards;
using UnityEngine;
namespace GalraLio.MyGym.View.Rewards
{
    public class VisualRewarderView : strange.extensions.mediation.impl.View, IVisualRewarder
    {
        [HeaderAttribute("Animation")][SerializeField, EditorAssigned, ReorderableList]
        protected List<RewardOptionsItem> rewards;
        [SerializeField, EditorAssigned, ReorderableList]
        protected List<CurrencyOptionsItem> currencies;
        [Header("Prefabs")] [SerializeField, EditorAssigned]
        protected FlyingRewardItem flyingItemPrefab;
        [SerializeField, EditorAssigned]
        protected ParticleSystem explosionPrefab;
        [SerializeField, EditorAssigned]
        protected RewardsPopUp popUpPrefab;

        [SerializeField, EditorAssigned]
        protected Camera cam;

        private List<RewardGoal> goals;
        private List<RewardGoal> hiddenGoals;
        protected override void Start()
        {
            base.Start();
            // A local list that shadows the field; only the filtered lists are kept.
            var goals = FindObjectsOfType<RewardGoal>().ToList();
            this.goals = goals.Where(goal => !goal.IsHidden).ToList();
            hiddenGoals = goals.Where(goal => goal.IsHidden).ToList();
            foreach(var goal in goals)
                goal.Init();
        }
        public void GiveRewardWithParticles(RewardOptions options, Action<RewardOptions> onCompleted)
        {
            var reward = options.Reward;
            var visuals = PrepareVisualOptionsFor(reward);
            // The first accepting goal wins, in the order FindObjectsOfType returned.
            var goal = goals.FirstOrDefault(rewardGoal => rewardGoal.CanAccept(reward));
            var pos = CanvasPoint(options.Particles.Position);
            // An accepting visible goal that is inactive in the hierarchy is skipped for a hidden
            // goal.
            if(goal == null || !goal.gameObject.activeInHierarchy)
                goal = hiddenGoals.FirstOrDefault(rewardGoal => rewardGoal.CanAccept(reward));
            if(goal == null || visuals.ParticlesCount <= 0)
            {
                // With no accepting goal or nothing to fly, the callback still runs at once so
                // callers never wait on an animation that won't happen.
                onCompleted?.Invoke(options);
                return;
            }
            goal.OnAnimationStart();
            // The caller is notified when the goal raises its event, not when each icon lands.
            goal.OnAnimationCompleted += t =>
            {
                onCompleted?.Invoke(t);
            };
            // Each clone gets its loop index, so only clone 0 finishes the goal's animation.
            for(var i = 0; i < visuals.ParticlesCount; i++)
            {
                var clone = Instantiate(flyingItemPrefab, transform, false);
                // pos is already in this canvas's local space, so it is applied as localPosition.
                clone.transform.localPosition = pos;
                clone.SetSprite(visuals.Icon);
                clone.Init(goal, i, options);
                clone.Go();
            }
        }
        public void ShowRewardsPopup(Vector3 position, params Reward[] rewards)
        {
            var popup = Instantiate(popUpPrefab, transform, false);
            popup.transform.localPosition = CanvasPoint(position);
            // Each reward is paired with its visual options in the given order, so the first
            // reward fills the pop-up's template row.
            popup.Init(rewards.Select(reward => new KeyValuePair<Reward, RewardVisualOptions>(reward, PrepareVisualOptionsFor(reward))).ToList());
            popup.Hide(() =>
            {
                Destroy(popup.gameObject);
            });
        }
        public void ShowParticlesExplosion(Logic.Rewards.Reward reward, Vector3 position)
        {
            var visuals = PrepareVisualOptionsFor(reward);
            var explosion = Instantiate(explosionPrefab, position, Quaternion.identity);
            var emission = explosion.emission;
            // The configured rate curve is sampled at the normalized amount, so larger rewards
            // emit more particles.
            emission.rateOverTime = emission.rateOverTime.Evaluate(visuals.NormalizedAmount);
            var renderer = explosion.GetComponent<Renderer>();
            // The particle material comes from the matched options entry and is null when none
            // matched.
            renderer.material = visuals.ParticlesMaterial;
        }
        private Vector2 CanvasPoint(Vector3 screenPoint)
        {
            Vector2 result;
            // Converts with cam, so cam must be the camera that renders this canvas.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(GetComponent<RectTransform>(), screenPoint, cam, out result);
            return result;
        }
        public RewardVisualOptions PrepareVisualOptionsFor(Logic.Rewards.Reward reward)
        {
            // Amount text is always set, even when no entry matches. Example: prefix "x" and
            // amount 5 give "x5".
            var result = new RewardVisualOptions {AmountText = $"{reward.RewardPrefix}{reward.Amount}"};
            OptionsItem visuals;
            // Currency rewards are matched by currency type; all other rewards are matched by
            // reward type.
            if(reward is Logic.Rewards.Types.CurrencyReward currencyReward)
                visuals = currencies.FirstOrDefault(item => item.Type == currencyReward.CurrencyType);
            else
                visuals = rewards.FirstOrDefault(item => item.Type == reward.Type);
            // With no matching entry, ParticlesCount stays 0, so GiveRewardWithParticles calls
            // back at once without animating.
            if(visuals == null)
                return result;
            visuals.Apply(result, reward);
            return result;
        }
    }
    /// <summary>
    /// The per-reward visual data that OptionsItem.Apply fills in and the view reads for icons,
    /// text and particles.
    /// </summary>
    public class RewardVisualOptions
    {
        public float NormalizedAmount { get; set; }
        public int ParticlesCount { get; set; }
        public string AmountText { get; set; }
        public Sprite Icon { get; set; }
        public Material ParticlesMaterial { get; set; }
    }
    [Serializable]
    public class OptionsItem
    {
        public int MaxExplosionWhen;
        public ParticlesCountType ParticlesCountType;
        public Material Particles;
        public virtual void Apply(RewardVisualOptions options, Logic.Rewards.Reward reward)
        {
            // Example: amount 50 with MaxExplosionWhen 100 gives 0.5, and amount 200 clamps to 1.
            options.NormalizedAmount = Mathf.Clamp01((float) reward.Amount / MaxExplosionWhen);
            options.ParticlesMaterial = Particles;
            switch(ParticlesCountType)
            {
                case ParticlesCountType.OneToOne:
                    // Amount 0 gives no particles with this mode.
                    options.ParticlesCount = reward.Amount;
                    break;
                case ParticlesCountType.Logarithmic:
                    // Example: amount 10 gives log base 1.3 of 10, about 8.78, which truncates to
                    // 8. Amount 1 gives 0, which is raised to 1.
                    options.ParticlesCount = Mathf.Max(1, (int) Mathf.Log(reward.Amount, 1.3f));
                    break;
                case ParticlesCountType.Pow:
                    // Example: amount 100 gives 1.7 × 100^0.3, about 6.77, so 6 particles. Unlike
                    // the log mode it has no minimum of 1.
                    options.ParticlesCount = (int) (1.7f * Mathf.Pow(reward.Amount, 0.3f));
                    break;
                case ParticlesCountType.DivideByTwo:
                    // Integer division: amount 7 gives 3, and amount 1 is raised to 1.
                    options.ParticlesCount = Mathf.Max(1, reward.Amount / 2);
                    break;
                case ParticlesCountType.ConstantTen:
                    options.ParticlesCount = 10;
                    break;
            }
        }
    }
    [Serializable]
    public class RewardOptionsItem : OptionsItem
    {
        public RewardType Type;
        public Sprite Icon;
        public override void Apply(RewardVisualOptions options, Logic.Rewards.Reward reward)
        {
            base.Apply(options, reward);
            // Resource rewards take the icon of their specific resource, so the configured Icon is
            // used only for other types.
            if(reward.Type == RewardType.Resources)
                options.Icon = Logic.Storables.Storable.GetIcon(((Logic.Rewards.Types.ResourcesReward)reward).Resource);
            else
                options.Icon = Icon;
        }
    }
    [Serializable]
    public class CurrencyOptionsItem : OptionsItem
    {
        public Logic.Currencies.CurrencyType Type;
        public override void Apply(RewardVisualOptions options, Logic.Rewards.Reward reward)
        {
            base.Apply(options, reward);
            // The cast holds because PrepareVisualOptionsFor picks currency entries only for
            // CurrencyReward instances.
            options.Icon = UI.Icons.Currencies.IconByType(((Logic.Rewards.Types.CurrencyReward)reward).CurrencyType);
        }
    }
}

/*
 * Forwards every IVisualRewarder call to the VisualRewarderView in the scene. The view is looked
 * up once in Init. If Init finds none, the field stays null and every call throws.
 */
using System;
using GalraLio.MyGym.Logic.Rewards;
using UnityEngine;
namespace GalraLio.MyGym.View.Rewards
{
    public class VisualRewarder : IVisualRewarder
    {
        private VisualRewarderView view;

        [PostConstruct]
        public void Init()
        {
            // A single scene-wide search. Only the first view found is used.
            view = GameObject.FindObjectOfType<VisualRewarderView>();
        }

        public void GiveRewardWithParticles(RewardOptions options, Action<RewardOptions> onCompleted)
        {
            view.GiveRewardWithParticles(options, onCompleted);
        }

        public void ShowRewardsPopup(Vector3 position, params Logic.Rewards.Reward[] rewards)
        {
            view.ShowRewardsPopup(position, rewards);
        }

        public void ShowParticlesExplosion(Logic.Rewards.Reward reward, Vector3 position)
        {
            view.ShowParticlesExplosion(reward, position);
        }

        public RewardVisualOptions PrepareVisualOptionsFor(Logic.Rewards.Reward reward)
        {
            return view.PrepareVisualOptionsFor(reward);
        }
    }
}

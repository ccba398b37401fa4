using System;
using GalraLio.MyGym.Logic.Rewards;
using UnityEngine;

namespace GalraLio.MyGym.View.Rewards
{
    /// <summary>
    /// Shows rewards being given: icons flying to their goal, popups and particle explosions.
    /// </summary>
    public interface IVisualRewarder
    {
        void GiveRewardWithParticles(RewardOptions options, Action<RewardOptions> onCompleted);
        void ShowRewardsPopup(Vector3 position, params Reward[] rewards);
        void ShowParticlesExplosion(Reward reward, Vector3 position);
        RewardVisualOptions PrepareVisualOptionsFor(Reward reward);
    }

    /// <summary>
    /// How many flying icons a reward amount makes (see OptionsItem.Apply).
    /// </summary>
    public enum ParticlesCountType
    {
        OneToOne,
        Logarithmic,
        Pow,
        DivideByTwo,
        ConstantTen
    }
}

/*
 * Runs the wheel of fortune rules. A spin is allowed only when a view has been counted beyond the
 * spins already made, and only up to a configured cap. Reaching the cap starts a reset timer that
 * blocks spinning until the timer is cleared. Spin draws an item index by weight, and
 * GiveRewardForSpin counts the spin and grants that item's reward. The counters and timer live in
 * one save model, which the persistence callbacks swap in and which WofSavePostProcessor repairs
 * on load before the timer is advanced.
 */
using System;
using System.Collections.Generic;

using strange.extensions.injector;

using Galralio.Base.Utils;

using GalraLio.MyGym.Core.Strange.Signals;
using GalraLio.MyGym.Core.Timer;
using GalraLio.MyGym.Data;
using GalraLio.MyGym.Logic.Core.Saves.Data.Components;
using GalraLio.MyGym.Logic.FacadesBase;
using GalraLio.MyGym.Logic.PlayerProfile;
using GalraLio.MyGym.Logic.Rewards;
using GalraLio.MyGym.Logic.Serialization;
using GalraLio.MyGym.Logic.Shop.Facade;
using GalraLio.MyGym.Logic.WheelOfFortune;
using GalraLio.MyGym.Presentation.Facades;

using UnityEngine;

namespace GalraLio.MyGym.Logic.Facades
{
    public class LogicWheelOfFortune
        : LogicComponent<PresentationWheelOfFortune, LogicWheelOfFortune>, IPersistent<WheelOfFortuneSaveModel>
    {
        [Inject] public IWheelItemsProvider WheelItemsProvider { get; set; }

        [Inject] public WheelOfFortuneSpinFinished WheelOfFortuneSpinFinished { get; set; }

        [Inject] public ShoppingProvider ShoppingProvider { get; set; }

        [Inject] public DataTables DataTables { get; set; }

        [Inject] public IRewarder Rewarder { get; set; }

        [Inject] public IPlayerProfileManager PlayerProfile { get; set; }

        [Inject] public LogicAdvertisements LogicAdvertisements { get; set; }


        /// <summary>
        /// RandomizeItems clears this list and refills it in place, and indices from Spin refer to
        /// it, so it must not change between a spin and its reward.
        /// </summary>
        public List<WheelItem> Items { get; private set; } = new List<WheelItem>();

        public int SpinsMade => data.SpinsMade;
        public int ViewsMade => data.ViewsMade;

        /// <summary>
        /// Yields null while no save model is assigned; a null timer means no reset countdown is
        /// running.
        /// </summary>
        public TimerFloat Timer => data?.Timer;

        /// <summary>
        /// The spin cap is read from the configuration's Views entry, and Reset gives the countdown
        /// length in seconds.
        /// </summary>
        public int SpinsMax => Configs.Views;
        public int SecondsToReset => Configs.Reset;
        public bool IsAvailable => PlayerProfile.level >= LevelOfUnlock;
        public int LevelOfUnlock => Configs.MinLevel;

        WheelOfFortuneSaveModel data;

        string advertisementPlacement = "WheelOfFortune";
        /// <summary>
        /// Held only in memory and absent from the save model, so pending free spins do not survive
        /// a reload; CompleteFreeSpin never takes it below zero.
        /// </summary>
        int freeSpins = 0;

        private GalraLio.MyGym.Data.WheelOfFortune Configs => DataTables.instance.RewardedVideosPlacements.WheelOfFortune;

        public void GiveFreeSpin() => freeSpins++;
        public void CompleteFreeSpin() => freeSpins = Math.Max(freeSpins - 1, 0);
        public bool HasFreeSpins() => freeSpins > 0;

        public void RandomizeItems()
        {
            Items.Clear();

            Items.AddRange(WheelItemsProvider.GetItems());
        }

        /// <summary>
        /// Generates the index of the item that should be highlighted after the spin.
        /// </summary>
        /// <returns>The index of the item that should be highlighted after the spin.</returns>
        public int Spin()
        {
            // An item with weight 3 is drawn three times as often as one with weight 1; IndexOf
            // maps the drawn item back to its first position in Items.
            var weightedMap = new WeightedMap<WheelItem>(new System.Random());
            foreach (var item in Items)
            {
                weightedMap.Add(item, item.Weight);
            }

            return Items.IndexOf(weightedMap.Get());
        }


        public void GiveRewardForSpin(int idx, bool incrementSpins)
        {
            // Counting comes before the reward, so the spin that reaches SpinsMax creates and
            // saves the timer even when the index is out of range.
            if (incrementSpins)
            {
                IncSpins();
            }

            if (idx >= 0 && idx < Items.Count)
            {
                Rewarder.GiveReward(new RewardOptions()
                {
                    Reward = Items[idx].Reward,
                    Particles = OptionalPosition.Empty,
                    Explosion = OptionalPosition.Empty
                });
            }
            else
            {
                Debug.LogError("LogicWheelOfFortune:OnItemSelected wrong idx");
            }
        }

        public bool IsRewardedVideoAvailable()
        {
            return LogicAdvertisements.IsRewardedVideoAvailable(Configs.PlacementStr, logWarning: false);
        }

        public bool ShowRewardedVideo(Action<bool> callback)
        {
            return LogicAdvertisements.ShowRewardedVideo(callback, Configs.PlacementStr);
        }

        private void CreateTimer()
        {
            data.Timer = new TimerFloat(SecondsToReset);
            ScheduleSave(ScheduledSaveType.SaveOnThisFrame);
        }

        public void SpinEnded()
        {
            WheelOfFortuneSpinFinished.Dispatch();
        }

        public void ResetTimer()
        {
            data.Timer = null;
            data.ViewsMade = 0;
            data.SpinsMade = 0;
            ScheduleSave(ScheduledSaveType.SaveOnThisFrame);
        }

        #region SPIN&TIMER

        /// <summary>
        /// Example with SpinsMax 3 and no timer: views 2 and spins 1 allow a spin, but views 1 and
        /// spins 1 do not.
        /// </summary>
        public bool CanSpin()
        {
            if (Timer != null)
            {
                return false;
            }

            if (ViewsMade <= SpinsMade)
            {
                return false;
            }

            return SpinsMade < SpinsMax;
        }


        public void IncSpins()
        {
            data.SpinsMade++;

            // CreateTimer requests a save on this frame; the SaveSoon request below is made
            // whether or not the cap was reached.
            if (SpinsMade >= SpinsMax)
                CreateTimer();
            ScheduleSave(ScheduledSaveType.SaveSoon);
        }

        public void IncViews()
        {
            data.ViewsMade++;

            ScheduleSave(ScheduledSaveType.SaveSoon);
        }

        #endregion

        #region SAVES

        void IPersistent.InitDefaultData()
        {
            data = new WheelOfFortuneSaveModel();
        }

        bool IPersistent<WheelOfFortuneSaveModel>.Deserialize(WheelOfFortuneSaveModel model)
        {
            data = model;
            return true;
        }

        WheelOfFortuneSaveModel IPersistent<WheelOfFortuneSaveModel>.Serialize()
        {
            return data;
        }

        /// <summary>
        /// A fresh model is installed before loading, so data is not null if Deserialize is never
        /// reached.
        /// </summary>
        void IPersistent.OnPreLoad()
        {
            data = new WheelOfFortuneSaveModel();
        }

        void IPersistent.OnLoaded(bool success)
        {
        }

        void IPersistent.OnPostLoad(TimeSpan timePassedSinceSave, DateTime loadTimeUTC)
        {
            // Repair runs first so that any timer it creates is also advanced by the time spent
            // away.
            var postProcessor = new WofSavePostProcessor();
            postProcessor.PostProcess(data, SpinsMax, SecondsToReset);
            data.Timer?.FastForward((float) timePassedSinceSave.TotalSeconds);
            Presenter.OnPostLoad();
        }

        void IPersistent.OnLoadSkipped()
        {
            data = new WheelOfFortuneSaveModel();
        }

        public Priority LoadPriority => Priority.Simple;

        #endregion
    }

    /// <summary>
    /// Brings loaded counters and timer into line with the current cap, so that a mismatched save
    /// still yields a consistent state.
    /// </summary>
    public class WofSavePostProcessor
    {
        public void PostProcess(WheelOfFortuneSaveModel data, int spinsMax, int secondsToReset)
        {
            // Spawn timer if necessary.
            if (data.Timer == null && data.SpinsMade >= spinsMax)
            {
                if (data.ViewsMade <= data.SpinsMade)
                {
                    data.Timer = new TimerFloat(secondsToReset);
                }
                else
                {
                    // Example with spinsMax 3, views 5 and spins 4: diff is 2, giving views 3 and
                    // spins 2, so one spin stays available.
                    int diff = data.ViewsMade - spinsMax;
                    data.ViewsMade -= diff;
                    data.SpinsMade -= diff;
                    data.SpinsMade = Mathf.Max(0, data.SpinsMade); // Just in case.
                }
            }

            // If user can spin, kill timer
            if (data.Timer != null && data.SpinsMade < spinsMax)
            {
                data.Timer = null;
            }
            
            // Keeps spins at most equal to views, and keeps both counters at or below the cap.
            data.SpinsMade = Mathf.Min(data.SpinsMade, data.ViewsMade, spinsMax);
            data.ViewsMade = Mathf.Min(data.ViewsMade, spinsMax);
        }
    }
}

/*
 * Keeps the device's local notifications in step with the game's timers. When the app is paused
 * after the game has started, it clears every scheduled notification and then reschedules one per
 * category from the matching subsystem's timers. When the app resumes, it only clears, so nothing
 * fires while the player is in the game. Most categories pick the timer that ends last, so the
 * notification fires once everything in that category is done. Each update method guards its own
 * work with a try/catch that logs errors, so a failure in one category still lets the categories
 * after it be scheduled.
 */
using System;
using System.Linq;
using GalraLio.MyGym.Core.Signals;
using Logic.FacadesBase;
using GalraLio.MyGym.Core.Strange.Signals;
using GalraLio.MyGym.Data;
using GalraLio.MyGym.Data.Estate;
using GalraLio.MyGym.Logic.Facades;
using GalraLio.MyGym.Logic.Persons;
using GalraLio.MyGym.Logic.Shop.Facade;
using GalraLio.MyGym.Logic.Shop.Items;
using GalraLio.MyGym.Logic.Quests.SportQuest.SportLaneQuest;
using GalraLio.MyGym.Logic.Quests.SportQuest.SportLaneQuest.Facade;
using GalraLio.MyGym.Logic.PlayerProfile;
using GalraLio.MyGym.Logic.Core;
using GalraLio.MyGym.Logic.JuiceBar.Facade;
using GalraLio.MyGym.Logic.Rooms.Facade;
using GalraLio.MyGym.Logic.Quests.Facade;
using strange.extensions.command.impl;
using strange.extensions.injector;
using GalraLio.MyGym.Data.Room;
using GalraLio.MyGym.Logic.Quests.DailyQuest;
using GalraLio.MyGym.Logic.Rooms;
using GalraLio.MyGym.Logic.Rooms.Types;
using GalraLio.MyGym.Logic.Estate.Facade;
using GalraLio.MyGym.Logic.Estate;
using GalraLio.MyGym.Logic.Common.SkipLogic;
using GalraLio.MyGym.Persons;
using GalraLio.MyGym.Modules.Career.Persons;
using GalraLio.Shared.Utils;
using GalraLio.MyGym.Core.Timer;
using GalraLio.MyGym.Logic.Quests.Base;
using GalraLio.MyGym.Logic.Shop.Facade.Presentation;

namespace GalraLio.MyGym.Logic.Notifications
{
    /// <summary>
    /// Logic half of the notifications component; the Presenter (PresentationNotifications) does
    /// the actual clearing, scheduling and cancelling by string key, while this class only decides
    /// keys, fire times and texts.
    /// </summary>
    public class LogicNotifications : LogicComponent<PresentationNotifications, LogicNotifications>
    {
        /// <summary>
        /// Dependencies set by the injector before Start runs; each update method reads its state
        /// from one of these managers or signals.
        /// </summary>
        [Inject]
        public ApplicationPausedSignal ApplicationPausedSignal { get; set; }
        [Inject]
        public Game Game { get; set; }
        [Inject]
        public LevelUpSignal LevelUpSignal { get; set; }
        [Inject]
        public ShoppingProvider ShoppingProvider { get; set; }
        [Inject]
        public LogicSportsmen LogicSportsmen { get; set; }
        [Inject]
        public SportLaneQuestLogic SportLaneQuestLogic { get; set; }
        [Inject]
        public IPlayerProfileManager PlayerProfile { get; set; }
        [Inject]
        public IPersonManager PersonManager { get; set; }
        [Inject]
        public LogicJuiceBar LogicJuiceBar { get; set; }
        [Inject]
        public LogicWheelOfFortune LogicWheelOfFortune { get; set; }
        [Inject]
        public LogicQuests LogicQuests { get; set; }
        [Inject]
        public IRoomManager RoomManager { get; set; }
        [Inject]
        public IEquipmentManager EquipmentManager { get; set; }
        [Inject]
        public IPersonaManager PersonaManager { get; set; }

        protected override void Start()
        {
            base.Start();

            // Clears notifications left over from an earlier session so they cannot fire while the
            // game is running.
            Presenter.ClearLocalNotifications();

            ApplicationPausedSignal.AddListener(OnApplicationPause);
            // The null-conditional lets the component start and clean up even when no
            // LevelUpSignal was injected.
            LevelUpSignal?.AddListener(OnLevelUp);
        }

        /// <summary>
        /// Must mirror Start: removing the same listeners keeps a disposed component from reacting
        /// to later pause or level-up signals.
        /// </summary>
        protected override void CleanUp()
        {
            ApplicationPausedSignal.RemoveListener(OnApplicationPause);
            LevelUpSignal?.RemoveListener(OnLevelUp);
        }

        /// <summary>
        /// pause is true when the app goes to the background and false when it returns. Nothing
        /// changes before Game.HasStarted, because the managers may not hold game state yet.
        /// </summary>
        private void OnApplicationPause(bool pause)
        {
            if (Game.HasStarted)
            {
                // Clearing first means that any category the methods below neither set nor cancel
                // (for example when a feature is locked) stays empty rather than keeping an old
                // fire time.
                Presenter.ClearLocalNotifications();
                if (pause)
                {
                    UpdateVisitorsFinishedExercises();
                    UpdateEquipmentAssemblyComplete();
                    UpdateDailyQuest();
                    UpdateSportResourcesCooldownFinished();
                    UpdateSportsmenFinishedExercises();
                    UpdateLaneQuestCooldownFinished();
                    UpdateLaneQuestAlmostFinished();
                    UpdateSportClubUnlock();
                    UpdateJuiceBarUnlock();
                    UpdateJuiceBarOrders();
                    UpdateWheelOfFortune();
                    UpdateDailyActive();
                    UpdateCareeristEnergyRestored();
                    UpdateCareeristFinishedExercises();
                }
            }
        }
        
        /// <summary>
        /// Schedules one notification for when the last training visitor finishes. Only visitors
        /// still training with an end time in the future count. Example: end times 10:05 and 10:20
        /// schedule 10:20. If there are no such visitors, or the person table is null, the key is
        /// cancelled.
        /// </summary>
        private void UpdateVisitorsFinishedExercises()
        {
            try
            {
                DateTime utcNow = DateTime.UtcNow;
                if(PersonManager.persons != null)
                {
                    Person lastPerson = PersonManager.persons.Values
                        .Where(p => p is PersonVisitor && p.isTraining && p.exerciseEndTime > utcNow)
                        .OrderByDescending(p => p.exerciseEndTime)
                        .FirstOrDefault();
                    if (lastPerson != null)
                    {
                        Presenter.SetNotification("VisitorsFinishedExercises", lastPerson.exerciseEndTime);
                        return;
                    }
                }
                
                Presenter.CancelLocalNotification("VisitorsFinishedExercises");
            }
            catch (Exception ex)
            {
                Debug.LogErrorFormat("Exception while trying to set 'VisitorsFinishedExercises' notification: {0}.", ex);
            }
        }

        /// <summary>
        /// Same last-one-wins rule as the visitor method, for sports-inventory equipment still
        /// being assembled by a crew (state CrewWorking). The notification falls at the latest
        /// future assemblyEndTime.
        /// </summary>
        private void UpdateEquipmentAssemblyComplete()
        {
            try
            {
                DateTime utcNow = DateTime.UtcNow;
                if(EquipmentManager.Equipments != null)
                {
                    Equipment lastEquipment = EquipmentManager.Equipments.Values
                        .Where(e => e.estateType.itemType == Data.Estate.EstateType.Subtype.SPORTS_INVENTORY && e.state == EquipmentState.CrewWorking && e.assemblyEndTime > utcNow)
                        .OrderByDescending(e => e.assemblyEndTime)
                        .FirstOrDefault();
                    if (lastEquipment != null)
                    {
                        Presenter.SetNotification("EquipmentAssemblyComplete", lastEquipment.assemblyEndTime);
                        return;
                    }
                }
                
                Presenter.CancelLocalNotification("EquipmentAssemblyComplete");
            }
            catch (Exception ex)
            {
                Debug.LogErrorFormat("Exception while trying to set 'EquipmentAssemblyComplete' notification: {0}.", ex);
            }
        }
        
        /// <summary>
        /// The null-conditionals make a missing DailyQuests or Quests list yield null, which leads
        /// to the cancel branch. The quest is chosen by latest TimeEnd, but its fire time is
        /// rebuilt as now plus SecondsToFinish.
        /// </summary>
        private void UpdateDailyQuest()
        {
            try
            {
                var dailyQuest = LogicQuests.DailyQuests?.Quests?
                    .Where(q => q.Timer != null && q.Timer.SecondsToFinish > 0f)
                    .OrderByDescending(q => q.Timer.TimeEnd)
                    .FirstOrDefault();
                if (dailyQuest != null)
                {
                    Presenter.SetNotification("DailyQuest", DateTime.UtcNow + TimeSpan.FromSeconds(dailyQuest.Timer.SecondsToFinish));
                }
                else
                {
                    Presenter.CancelLocalNotification("DailyQuest");
                }
            }
            catch (Exception ex)
            {
                Debug.LogErrorFormat("Exception while trying to set 'DailyQuest' notification: {0}.", ex);
            }
        }

        /// <summary>
        /// Each sport-resource shop item is mapped to its cooldown timer through ShoppingProvider.
        /// Items with no timer or an elapsed one are skipped, and the timer with the latest TimeEnd
        /// sets the fire time. The item list is fetched twice: once for the null check and once for
        /// the query.
        /// </summary>
        private void UpdateSportResourcesCooldownFinished()
        {
            try
            {
                if (ShoppingProvider.DefaultShop.GetItems<SportResourceShopItem>() != null)
                {
                    TimerFloat timer = ShoppingProvider.DefaultShop.GetItems<SportResourceShopItem>()
                        .Select(r => ShoppingProvider.GetTimerForItem(r))
                        .Where(t => t != null && t.SecondsToFinish > 0)
                        .OrderByDescending(t => t.TimeEnd)
                        .FirstOrDefault();
                    if (timer != null)
                    {
                        Presenter.SetNotification("SportResourcesCooldownFinished", DateTime.UtcNow + TimeSpan.FromSeconds(timer.SecondsToFinish));
                        return;
                    }
                }

                Presenter.CancelLocalNotification("SportResourcesCooldownFinished");
            }
            catch (Exception ex)
            {
                Debug.LogErrorFormat("Exception while trying to set 'SportResourcesCooldownFinished' notification: {0}.", ex);
            }
        }

        /// <summary>
        /// Picks the sportsman whose running exercise ends last. The notification text gets the
        /// localized name of that sportsman's current or next type, looked up in DataTables by
        /// currentOrNextSportsmanType.
        /// </summary>
        private void UpdateSportsmenFinishedExercises()
        {
            try
            {
                DateTime utcNow = DateTime.UtcNow;
                if(LogicSportsmen.members != null)
                {
                    PersonSportsman lastSportsman = LogicSportsmen.members
                        .Where(s => s.isTraining && s.exerciseEndTime > utcNow)
                        .OrderByDescending(s => s.exerciseEndTime)
                        .FirstOrDefault();
                    if(lastSportsman != null)
                    {
                        Presenter.SetNotification("SportsmenFinishedExercises", lastSportsman.exerciseEndTime, true, Loc.Get(DataTables.instance.sportsmen[lastSportsman.currentOrNextSportsmanType].locNameId));
                        return;
                    }
                }

                Presenter.CancelLocalNotification("SportsmenFinishedExercises");
            }
            catch (Exception ex)
            {
                Debug.LogErrorFormat("Exception while trying to set 'SportsmenFinishedExercises' notification: {0}.", ex);
            }
        }

        /// <summary>
        /// Schedules only while the lane quest is in its TimerActive state with time left; the fire
        /// time is now plus the timer's TimeSpan. With no current lane quest it neither sets nor
        /// cancels, and relies on the clear done in OnApplicationPause. That null check sits
        /// outside the try, so it is not covered by the catch.
        /// </summary>
        private void UpdateLaneQuestCooldownFinished()
        {
            if (SportLaneQuestLogic.CurrentLaneQuest != null)
            {
                LaneQuestLogic currentLaneQuest = SportLaneQuestLogic.CurrentLaneQuest;
                try
                {
                    if (currentLaneQuest.State == LaneQuestState.TimerActive && currentLaneQuest.CurrentStateTimer != null && currentLaneQuest.CurrentStateTimer.SecondsToFinish > 0f)
                    {
                        Presenter.SetNotification("LaneQuestCooldownFinished", DateTime.UtcNow + currentLaneQuest.CurrentStateTimer.TimeSpan);
                    }
                    else
                    {
                        Presenter.CancelLocalNotification("LaneQuestCooldownFinished");
                    }
                }
                catch (Exception ex)
                {
                    Debug.LogErrorFormat("Exception while trying to set 'LaneQuestCooldownFinished' notification: {0}.", ex);
                }
            }
        }

        private void UpdateLaneQuestAlmostFinished()
        {
            if(SportLaneQuestLogic.CurrentLaneQuest != null)
            {
                LaneQuestLogic currentLaneQuest = SportLaneQuestLogic.CurrentLaneQuest;
                try
                {
                    // The notification fires this long before the in-process lane quest ends.
                    TimeSpan almostFinishedTimeThreshold = TimeSpan.FromHours(2);
                    // Strict comparison: with exactly 2 hours or less left, the key is cancelled
                    // instead of scheduled. Example: 5 h remaining schedules at now + 3 h.
                    if (currentLaneQuest.State == LaneQuestState.InProcess && currentLaneQuest.CurrentStateTimer != null && currentLaneQuest.CurrentStateTimer.TimeSpan > almostFinishedTimeThreshold)
                    {
                        Presenter.SetNotification("LaneQuestAlmostFinished", DateTime.UtcNow + currentLaneQuest.CurrentStateTimer.TimeSpan - almostFinishedTimeThreshold);
                    }
                    else
                    {
                        Presenter.CancelLocalNotification("LaneQuestAlmostFinished");
                    }
                }
                catch (Exception ex)
                {
                    Debug.LogErrorFormat("Exception while trying to set 'LaneQuestAlmostFinished' notification: {0}.", ex);
                }
            }
        }

        /// <summary>
        /// Schedules the sport club unlock using the remaining time of the room's skippable timer.
        /// The key and header depend on the expand level. For a room named X at level 2, the key is
        /// UnlockedXRoom and the header key is unlockXRoom2Header. At level 0 they are UnlockedX
        /// and unlockXHeader. A null room name skips the method entirely.
        /// </summary>
        private void UpdateSportClubUnlock()
        {
            try
            {
                Room sportClubRoom = RoomManager.Get<SportClubRoom>();
                string roomName = sportClubRoom.Name;
                if (roomName != null)
                {
                    ISkippable skippable = sportClubRoom.Skippable;
                    if (skippable != null && skippable.TimeLeft > 0f)
                    {
                        int expandLevel = sportClubRoom.ExpandLevel;
                        if (expandLevel > 0)
                        {
                            Presenter.SetNotification($"Unlocked{roomName}Room", DateTime.UtcNow + TimeSpan.FromSeconds(skippable.TimeLeft), true, Loc.Get($"unlock{roomName}Room{expandLevel}Header"));
                        }
                        else
                        {
                            Presenter.SetNotification($"Unlocked{roomName}", DateTime.UtcNow + TimeSpan.FromSeconds(skippable.TimeLeft), true, Loc.Get($"unlock{roomName}Header"));
                        }
                    }
                    else
                    {
                        // Both key forms are cancelled because either one may have been scheduled,
                        // depending on the expand level at the time.
                        Presenter.CancelLocalNotification($"Unlocked{roomName}Room");
                        Presenter.CancelLocalNotification($"Unlocked{roomName}");
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.LogErrorFormat("Exception while trying to set Sport Club unlock notification: {0}.", ex);
            }
        }

        private void UpdateJuiceBarUnlock()
        {
            // Read before the try so the catch can name the key in its log. An exception from this
            // call is therefore not caught here.
            string roomName = RoomManager.GetRoomNameOfType(RoomType.JuiceBar);
            try
            {
                if(roomName != null)
                {
                    ISkippable skippable = RoomManager.Get<JuiceBarRoom>().Skippable;
                    if (skippable != null && skippable.TimeLeft > 0f)
                    {
                        Presenter.SetNotification($"Unlocked{roomName}", DateTime.UtcNow + TimeSpan.FromSeconds(skippable.TimeLeft), true, Loc.Get($"unlock{roomName}Header"));
                    }
                    else
                    {
                        Presenter.CancelLocalNotification($"Unlocked{roomName}");
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.LogErrorFormat("Exception while trying to set '{0}' notification: {1}.", $"Unlocked{roomName}", ex);
            }
        }

        /// <summary>
        /// Schedules a single notification for when the juice bar order that ends last is done. If
        /// the feature cannot be used or there are no orders, nothing is set or cancelled, and the
        /// clear done earlier leaves the key empty.
        /// </summary>
        private void UpdateJuiceBarOrders()
        {
            try
            {
                if (LogicJuiceBar.CanUseMyFeature.CanUse && LogicJuiceBar.Orders != null && LogicJuiceBar.Orders.Count > 0)
                {
                    var juiceBarOrder = LogicJuiceBar.Orders
                        .Where(o => o.Time != null && o.Time.SecondsToFinish > 0f)
                        .OrderByDescending(o => o.Time.TimeEnd)
                        .FirstOrDefault();
                    if (juiceBarOrder != null)
                    {
                        Presenter.SetNotification("JuiceBarAllOrdersComplete", DateTime.UtcNow + TimeSpan.FromSeconds(juiceBarOrder.Time.SecondsToFinish));
                    }
                    else
                    {
                        Presenter.CancelLocalNotification("JuiceBarAllOrdersComplete");
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.LogErrorFormat("Exception while trying to set 'JuiceBarAllOrdersComplete' notification: {0}.", ex);
            }
        }

        private void UpdateWheelOfFortune()
        {
            try
            {
                // Cancelled first, so the key is removed whenever the wheel timer is missing or
                // has already run out.
                Presenter.CancelLocalNotification("WheelOfFortuneAvailable");
                
                DateTime utcNow = DateTime.UtcNow;
                if(LogicWheelOfFortune.Timer != null && LogicWheelOfFortune.Timer.SecondsToFinish > 0)
                {
                    Presenter.SetNotification("WheelOfFortuneAvailable", utcNow + TimeSpan.FromSeconds(LogicWheelOfFortune.Timer.SecondsToFinish));
                }
            }
            catch (Exception ex)
            {
                Debug.LogErrorFormat("Exception while trying to set 'WheelOfFortuneAvailable' notification: {0}.", ex);
            }
        }

        /// <summary>
        /// Schedules reminders at each positive day offset from the balance data, all under the
        /// same key. Example: offsets {1, 3, 7} produce three SetNotification calls at now + 1, 3
        /// and 7 days. Offsets of zero or less are skipped. A null list leaves the key cancelled.
        /// </summary>
        private void UpdateDailyActive()
        {
            try
            {
                Presenter.CancelLocalNotification("DailyActive");

                if (DataTables.instance.balanceData.Notifications.dailyActiveRemainderDays == null)
                    return;

                DateTime utcNow = DateTime.UtcNow;
                foreach (int dailyActiveRemainderDay in DataTables.instance.balanceData.Notifications.dailyActiveRemainderDays)
                {
                    if (dailyActiveRemainderDay > 0)
                    {
                        Presenter.SetNotification("DailyActive", utcNow + TimeSpan.FromDays(dailyActiveRemainderDay), false);
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.LogErrorFormat("Exception while trying to set 'DailyActive' notification: {0}.", ex);
            }
        }

        private void UpdateCareeristEnergyRestored()
        {
            try
            {
                Careerist careerist = PersonaManager.GetAll<Careerist>().FirstOrDefault();
                // Among careerists below max energy with a known time to the next restore point,
                // this takes the one whose next restore comes soonest (ascending order).
                var lastRestoringCareerist = PersonaManager.GetAll<Careerist>()?
                    .Where(t => t.Energy.Value < t.Energy.MaxValue && t.Energy.TimeTillNextRestore != null)
                    .OrderBy(t => t.Energy.TimeTillNextRestore.Value).FirstOrDefault();
                
                if (lastRestoringCareerist != null)
                {
                    TimeSpan totalDuration = TimeSpan.Zero;

                    if (lastRestoringCareerist.Energy.TimeTillNextRestore.HasValue)
                        totalDuration += lastRestoringCareerist.Energy.TimeTillNextRestore.Value;

                    // The first missing point is already covered by TimeTillNextRestore, hence the
                    // minus one. Example: max 5, value 2, next restore in 100 s and 600 s per
                    // point gives 100 + 2 × 600 = 1300 s.
                    int notRestoredEnergyPoints = lastRestoringCareerist.Energy.MaxValue - lastRestoringCareerist.Energy.Value - 1;
                    for (int it = 0; it < notRestoredEnergyPoints; it++)
                    {
                        totalDuration += TimeSpan.FromSeconds(lastRestoringCareerist.CareerConfig.Energy.RestoreEnergySeconds);
                    }

                    // The careerist's remaining exercise time, if any, is added on top of the
                    // restore time before scheduling.
                    TimeSpan? exercisesDuration = GetCareeristExercisesDuration(lastRestoringCareerist);
                    if (exercisesDuration != null)
                        totalDuration += exercisesDuration.Value;

                    Presenter.SetNotification("CareeristEnergyRestored", DateTime.UtcNow + totalDuration, true, lastRestoringCareerist.Person.Name);
                }
            }
            catch (Exception ex)
            {
                Debug.LogErrorFormat("Exception while trying to set 'CareeristEnergyRestored' notification: {0}.", ex);
            }
        }

        /// <summary>
        /// Picks the careerist with the longest remaining exercise time and schedules the
        /// notification at that end, with the careerist's name as text. When no careerist has an
        /// exercise pending, nothing is set or cancelled.
        /// </summary>
        private void UpdateCareeristFinishedExercises()
        {
            try
            {
                var lastCompletingCareerist = PersonaManager.GetAll<Careerist>()?
                    .Where(t => GetCareeristExercisesDuration(t) != null)
                    .OrderByDescending(t => GetCareeristExercisesDuration(t).Value.TotalMilliseconds).FirstOrDefault();
                if (lastCompletingCareerist != null)
                {
                    Presenter.SetNotification("CareeristFinishedExercises", DateTime.UtcNow + GetCareeristExercisesDuration(lastCompletingCareerist).Value, true, lastCompletingCareerist.Person.Name);
                }
            }
            catch (Exception ex)
            {
                Debug.LogErrorFormat("Exception while trying to set 'CareeristFinishedExercises' notification: {0}.", ex);
            }
        }

        /// <summary>
        /// An active training sequence takes priority and supplies its remaining time. Otherwise
        /// the current exercise duration is used. A null result leaves the careerist out of both
        /// careerist notification methods.
        /// </summary>
        private TimeSpan? GetCareeristExercisesDuration(Careerist careerist)
        {
            if (careerist.TrainingSequence != null)
                return careerist.TrainingSequence.TimeLeft;
            return careerist.CurrentExerciseDuration;
        }

        /// <summary>
        /// Required override; scheduling happens only on pause, so nothing is done at game start.
        /// </summary>
        public override void OnGameStarted(GameStartedData startedData)
        {
        }

        private void OnLevelUp(int level)
        {
        }
    }
}

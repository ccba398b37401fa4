/*
 * Rebuilds the game's out-of-game local notifications from current game state each time the
 * application is paused after the game has started. Every pause or resume first clears all local
 * notifications. On pause, a fixed series of update steps each reads one part of the game
 * (visitors, equipment, quests, shop timers, sportsmen, lane quest, room unlocks, juice orders)
 * and asks PresentationNotifications to schedule or cancel notifications by name. Most steps take
 * the latest future end time among the matching objects, so one notification fires when all of
 * them are done. Most of each step's work sits in a try block that logs the exception, so a
 * failure there does not stop the later steps.
 */
using System;
using System.Linq;
using GalraLio.MyGym.Data;
using GalraLio.MyGym.Data.Estate;
using GalraLio.MyGym.Data.Room;
using GalraLio.MyGym.Logic.Core;
using GalraLio.MyGym.Logic.Estate;
using GalraLio.MyGym.Logic.Estate.Facade;
using GalraLio.MyGym.Logic.Facades;
using GalraLio.MyGym.Logic.FacadesBase;
using GalraLio.MyGym.Logic.JuiceBar;
using GalraLio.MyGym.Logic.JuiceBar.Facade;
using GalraLio.MyGym.Logic.PlayerProfile;
using GalraLio.MyGym.Logic.Persons;
using GalraLio.MyGym.Logic.Quests.DailyQuest;
using GalraLio.MyGym.Logic.Quests.Facade;
using GalraLio.MyGym.Logic.Quests.SportQuest.SportLaneQuest;
using GalraLio.MyGym.Logic.Quests.SportQuest.SportLaneQuest.Facade;
using GalraLio.MyGym.Logic.Rooms.Facade;
using GalraLio.MyGym.Logic.Rooms.Types;
using GalraLio.MyGym.Logic.Shop.Facade;
using GalraLio.MyGym.Logic.Shop.Items;
using GalraLio.MyGym.Presentation.Facades;
using GalraLio.MyGym.Core.Strange.Signals;

namespace GalraLio.MyGym.Logic.Notifications.Facade
{
	/// <summary>
	/// Manage notifications based on actual game state each time the application gets paused.
	/// Uses:
	/// - local notifications.
	/// </summary>
	public class LogicNotifications : LogicComponent<PresentationNotifications, LogicNotifications>
	{
		[Inject] public ApplicationPausedSignal ApplicationPausedSignal { get; set; }
		[Inject] public Game Game { get; set; }
		[Inject] public LevelUpSignal LevelUpSignal { get; set; }

		[Inject] public ShoppingProvider ShoppingProvider { get; set; }
		[Inject] public LogicSportsmen LogicSportsmen { get; set; }
		[Inject] public SportLaneQuestLogic SportLaneQuestLogic { get; set; }
		[Inject] public IPlayerProfileManager PlayerProfile { get; set; }
		[Inject] public IPersonManager PersonManager { get; set; }
		[Inject] public LogicJuiceBar LogicJuiceBar { get; set; }
		[Inject] public LogicQuests LogicQuests { get; set; }
		[Inject] public IRoomManager RoomManager { get; set; }
		[Inject] public IEquipmentManager EquipmentManager { get; set; }

		protected override void Start()
		{
			base.Start();

			// Removes notifications that are still scheduled or shown when this component starts.
			PresentationNotifications.Instance.ClearLocalNotifications();

			ApplicationPausedSignal.AddListener(OnApplicationPause);

			// The subscription is skipped when no LevelUpSignal was injected, and CleanUp applies
			// the same check before unsubscribing.
			if (LevelUpSignal != null)
			{
				LevelUpSignal.AddListener(OnLevelUp);
			}
		}

		protected override void CleanUp()
		{
			// Undoes the subscriptions made in Start, so the signals stop calling into this
			// component after cleanup.
			ApplicationPausedSignal.RemoveListener(OnApplicationPause);

			if (LevelUpSignal != null)
			{
				LevelUpSignal.RemoveListener(OnLevelUp);
			}
		}

		private void OnApplicationPause(bool pause)
		{
			// Before the game has started, pauses and resumes leave notifications untouched.
			if (Game.HasStarted)
			{
				// Runs on resume as well, so notifications scheduled at the last pause are dropped
				// when the player returns; on pause they are rebuilt from scratch below.
				PresentationNotifications.Instance.ClearLocalNotifications();

				if (pause)
				{
					// Each step handles its own notification name or names, so the order of these
					// calls does not change the result.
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
				}
			}
		}

		/// <summary>
		/// Schedules notification 'VisitorsFinishedExercises' which should appear when the exercise of the visitor will be completed.
		/// </summary>
		private void UpdateVisitorsFinishedExercises()
		{
			try
			{
				// The current time is taken once, so every person is compared against the same
				// instant.
				var date = DateTime.UtcNow;
				if (PersonManager.persons != null)
				{
					// Picks the training visitor whose exercise ends last. For example, with end
					// times 10:05 and 10:20, the notification fires at 10:20, when every current
					// visitor has finished.
					var latestVisitor = PersonManager.persons.Values
						.Where(p => p is PersonVisitor && p.isTraining && p.exerciseEndTime > date)
						.OrderByDescending(p => p.exerciseEndTime)
						.FirstOrDefault();
					if (latestVisitor != null)
					{
						// Fire notification
						PresentationNotifications.Instance.SetNotification("VisitorsFinishedExercises", latestVisitor.exerciseEndTime, true);
						return;
					}
				}
				// Reached when the person collection is null or no visitor is still training with
				// a future end time.
				PresentationNotifications.Instance.CancelLocalNotification("VisitorsFinishedExercises", true, true);
			}
			catch (Exception exception)
			{
				GalraLio.Debug.LogErrorFormat("Exception while trying to set 'VisitorsFinishedExercises' notification: {0}.", exception);
			}
		}

		/// <summary>
		/// Schedules notification 'EquipmentAssemblyComplete' which should appear when equipment assembly process will be completed.
		/// </summary>
		private void UpdateEquipmentAssemblyComplete()
		{
			try
			{
				var date = DateTime.UtcNow;
				if (EquipmentManager.Equipments != null)
				{
					// Follows the same pattern as the visitor step: it keeps only equipment items
					// that are still assembling, and the latest assemblyEndTime wins.
					var latestEquipment = EquipmentManager.Equipments.Values
						.Where(e => e.estateType.itemType == EstateItemType.Equipment && e.state == EquipmentState.Assembling && e.assemblyEndTime > date)
						.OrderByDescending(p => p.assemblyEndTime)
						.FirstOrDefault();
					if (latestEquipment != null)
					{
						// Fire notification
						PresentationNotifications.Instance.SetNotification("EquipmentAssemblyComplete", latestEquipment.assemblyEndTime, true);
						return;
					}
				}
				PresentationNotifications.Instance.CancelLocalNotification("EquipmentAssemblyComplete", true, true);
			}
			catch (Exception exception)
			{
				GalraLio.Debug.LogErrorFormat("Exception while trying to set 'EquipmentAssemblyComplete' notification: {0}.", exception);
			}
		}

		/// <summary>
		/// Schedules notification 'DailyQuest' which should appear when daily quest is ready to be refreshed.
		/// </summary>
		private void UpdateDailyQuest()
		{
			try
			{
				// The null-conditional chain yields null when DailyQuests or its Quests is null,
				// which leads to cancellation. Quests whose timer is missing or already at zero
				// are skipped.
				var latestQuest = LogicQuests.DailyQuests?.Quests
						?.Where(q => (q.Timer != null) && (q.Timer.SecondsToFinish > 0))
						?.OrderByDescending(p => p.Timer.TimeEnd)
						?.FirstOrDefault();
				if (latestQuest != null)
				{
					// Fire notification
					PresentationNotifications.Instance.SetNotification("DailyQuest", DateTime.UtcNow + TimeSpan.FromSeconds(latestQuest.Timer.SecondsToFinish), true);
				}
				else
				{
					PresentationNotifications.Instance.CancelLocalNotification("DailyQuest", true, true);
				}
			}
			catch (Exception exception)
			{
				GalraLio.Debug.LogErrorFormat("Exception while trying to set 'DailyQuest' notification: {0}.", exception);
			}
		}

		/// <summary>
		/// Schedules notification 'SportResourcesCooldownFinished' which should appear when sport resource coldown will be completed.
		/// </summary>
		private void UpdateSportResourcesCooldownFinished()
		{
			try
			{
				// Each sport resource shop item is mapped to its own cooldown timer from
				// ShoppingProvider. Items without a running timer are filtered out before the
				// latest TimeEnd is chosen.
				var sportResources = ShoppingProvider.DefaultShop.GetItems<SportResourceShopItem>();
				if (sportResources != null)
				{
					var latestTimer = sportResources.Select(r => ShoppingProvider.GetTimerForItem(r))
					                                .Where(t => (t != null) && (t.SecondsToFinish > 0))
					                                .OrderByDescending(t => t.TimeEnd)
					                                .FirstOrDefault();
					if (latestTimer != null)
					{
						// Fire notification
						PresentationNotifications.Instance.SetNotification("SportResourcesCooldownFinished", DateTime.UtcNow + TimeSpan.FromSeconds(latestTimer.SecondsToFinish), true);
						return;
					}
				}
				PresentationNotifications.Instance.CancelLocalNotification("SportResourcesCooldownFinished", true, true);
			}
			catch (Exception exception)
			{
				GalraLio.Debug.LogErrorFormat("Exception while trying to set 'SportResourcesCooldownFinished' notification: {0}.", exception);
			}
		}

		/// <summary>
		/// Schedules notification 'SportsmenFinishedExercises' which should appear when the sportsman will finish the exercises.
		/// </summary>
		private void UpdateSportsmenFinishedExercises()
		{
			try
			{
				var date = DateTime.UtcNow;
				if (LogicSportsmen.members != null)
				{
					var latestSportsman = LogicSportsmen.members
					                                    .Where(s => s.isTraining && s.exerciseEndTime > date)
					                                    .OrderByDescending(s => s.exerciseEndTime)
					                                    .FirstOrDefault();
					if (latestSportsman != null)
					{
						// Fire notification
						PresentationNotifications.Instance.SetNotification("SportsmenFinishedExercises", latestSportsman.exerciseEndTime, true, Loc.Get(DataTables.instance.sportsmen[latestSportsman.currentOrNextSportsmanType].locNameId));
						return;
					}
				}
				PresentationNotifications.Instance.CancelLocalNotification("SportsmenFinishedExercises", true, true);
			}
			catch (Exception exception)
			{
				GalraLio.Debug.LogErrorFormat("Exception while trying to set 'SportsmenFinishedExercises' notification: {0}.", exception);
			}
		}

		/// <summary>
		/// Schedules notification 'LaneQuestCooldownFinished' which should appear when quest cooldown completed.
		/// </summary>
		private void UpdateLaneQuestCooldownFinished()
		{
			// With no current lane quest this step neither schedules nor cancels. It relies on the
			// clear done in OnApplicationPause. This check and the property read sit outside the
			// try block.
			if (SportLaneQuestLogic.CurrentLaneQuest != null)
			{
				var laneQuest = SportLaneQuestLogic.CurrentLaneQuest;
				try
				{
					if (laneQuest.State == LaneQuestState.WaitForNewQuests && laneQuest.CurrentStateTimer != null && laneQuest.CurrentStateTimer.SecondsToFinish > 0)
					{
						// Fires when the cooldown (WaitForNewQuests) timer runs out: now plus the
						// timer's remaining TimeSpan.
						PresentationNotifications.Instance.SetNotification("LaneQuestCooldownFinished", DateTime.UtcNow + laneQuest.CurrentStateTimer.TimeSpan, true);
					}
					else
					{
						PresentationNotifications.Instance.CancelLocalNotification("LaneQuestCooldownFinished", true, true);
					}
				}
				catch (Exception exception)
				{
					GalraLio.Debug.LogErrorFormat("Exception while trying to set 'LaneQuestCooldownFinished' notification: {0}.", exception);
				}
			}
		}

		/// <summary>
		/// Schedules notification 'LaneQuestAlmostFinished' which should appear 2 hours before the progress accumulation ends.
		/// </summary>
		private void UpdateLaneQuestAlmostFinished()
		{
			if (SportLaneQuestLogic.CurrentLaneQuest != null)
			{
				var laneQuest = SportLaneQuestLogic.CurrentLaneQuest;
				try
				{
					var notificationDelay = TimeSpan.FromHours(2);
					// Schedules only while more than two hours of progress accumulation remain.
					// With 5 hours left it fires in 3 hours; with 1 hour left the two-hour mark
					// has already passed, so the notification is cancelled.
					if (laneQuest.State == LaneQuestState.ProgressAccumulation && laneQuest.CurrentStateTimer != null && laneQuest.CurrentStateTimer.TimeSpan > notificationDelay)
					{
						PresentationNotifications.Instance.SetNotification("LaneQuestAlmostFinished", DateTime.UtcNow + laneQuest.CurrentStateTimer.TimeSpan - notificationDelay, true);
					}
					else
					{
						PresentationNotifications.Instance.CancelLocalNotification("LaneQuestAlmostFinished", true, true);
					}
				}
				catch (Exception exception)
				{
					GalraLio.Debug.LogErrorFormat("Exception while trying to set 'LaneQuestAlmostFinished' notification: {0}.", exception);
				}
			}
		}

		/// <summary>
		/// Schedules notification 'SportClubUnlocked' which should appear when Sport Club will be unlocked.
		/// </summary>
		private void UpdateSportClubUnlock()
		{
			try
			{
				// If the room's Name is null, nothing is scheduled or cancelled for the Sport
				// Club.
				var sportClub = RoomManager.Get<SportClubRoom>();
				var name = sportClub.Name;
				if (name != null)
				{
					var unlockable = sportClub.Skippable;
					if (unlockable != null && unlockable.TimeLeft > 0)
					{
						// Header name for notification
						var expandLevel = sportClub.ExpandLevel;
						// A positive expand level selects the room variant of the name and a
						// header key that includes the level. For example, level 2 gives the key
						// "unlock{name}Room2Header".
						if (expandLevel > 0)
						{
							PresentationNotifications.Instance.SetNotification($"Unlocked{name}Room", DateTime.UtcNow + TimeSpan.FromSeconds(unlockable.TimeLeft), true, Loc.Get($"unlock{name}Room{expandLevel}Header"));
						}
						else
						{
							PresentationNotifications.Instance.SetNotification($"Unlocked{name}", DateTime.UtcNow + TimeSpan.FromSeconds(unlockable.TimeLeft), true, Loc.Get($"unlock{name}Header"));
						}
					}
					else
					{
						// Both name variants are cancelled, because this code does not record
						// which one was scheduled earlier.
						PresentationNotifications.Instance.CancelLocalNotification($"Unlocked{name}Room", true, true);
						PresentationNotifications.Instance.CancelLocalNotification($"Unlocked{name}", true, true);
					}
				}
			}
			catch (Exception exception)
			{
				GalraLio.Debug.LogErrorFormat("Exception while trying to set Sport Club unlock notification: {0}.", exception);
			}
		}

		/// <summary>
		/// Schedules notification 'JuiceBarUnlocked' which should appear when Juice Bar will be unlocked.
		/// </summary>
		private void UpdateJuiceBarUnlock()
		{
			// The name is read before the try block so the catch can put it in the log message. An
			// exception thrown by this lookup itself is not caught here.
			var name = RoomManager.GetRoomNameOfType(RoomType.JuiceCafe);
			try
			{
				if (name == null) return;
				var unlockable = RoomManager.Get<JuiceCafeRoom>().Skippable;
				if (unlockable != null && unlockable.TimeLeft > 0)
				{
					PresentationNotifications.Instance.SetNotification($"Unlocked{name}", DateTime.UtcNow + TimeSpan.FromSeconds(unlockable.TimeLeft), true, Loc.Get($"unlock{name}Header"));
				}
				else
				{
					PresentationNotifications.Instance.CancelLocalNotification($"Unlocked{name}", true, true);
				}
			}
			catch (Exception exception)
			{
				GalraLio.Debug.LogErrorFormat("Exception while trying to set '{0}' notification: {1}.", $"Unlocked{name}", exception);
			}
		}

		/// <summary>
		/// Schedules notification 'JuiceBarAllOrdersComplete' which should appear when juice cooking order(s) will be completed.
		/// </summary>
		private void UpdateJuiceBarOrders()
		{
			try
			{
				// When the feature cannot be used or there are no orders, the step neither
				// schedules nor cancels. Any older notification was already cleared in
				// OnApplicationPause.
				if (LogicJuiceBar.CanUseMyFeature.CanUse && LogicJuiceBar.Orders != null && LogicJuiceBar.Orders.Count > 0)
				{
					// The order that finishes last sets the fire time, so the notification fires
					// once every running order is done.
					var latestOrder = LogicJuiceBar.Orders
						.Where(o => (o.Time != null) && (o.Time.SecondsToFinish > 0))
						.OrderByDescending(o => o.Time.TimeEnd)
						.FirstOrDefault();
					if (latestOrder != null)
					{
						PresentationNotifications.Instance.SetNotification("JuiceBarAllOrdersComplete", DateTime.UtcNow + TimeSpan.FromSeconds(latestOrder.Time.SecondsToFinish), true);
					}
					else
					{
						PresentationNotifications.Instance.CancelLocalNotification("JuiceBarAllOrdersComplete", true, true);
					}
				}
			}
			catch (Exception exception)
			{
				GalraLio.Debug.LogErrorFormat("Exception while trying to set 'JuiceBarAllOrdersComplete' notification: {0}.", exception);
			}
		}

		/// <summary>
		/// Cancels notification 'WheelOfFortuneAvailable'.
		/// </summary>
		private void UpdateWheelOfFortune()
		{
			try
			{
				// This step only cancels; it never schedules this notification.
				PresentationNotifications.Instance.CancelLocalNotification("WheelOfFortuneAvailable", true, true);
			}
			catch (Exception exception)
			{
				GalraLio.Debug.LogErrorFormat("Exception while trying to set 'WheelOfFortuneAvailable' notification: {0}.", exception);
			}
		}

		/// <summary>
		/// Schedules notification 'DailyActive' which should appear after configurable amount of days player didn't come to game.
		/// </summary>
		private void UpdateDailyActive()
		{
			try
			{
				// Cancels first, because the loop below schedules with cancelPrevious false and
				// would otherwise stack on earlier reminders.
				PresentationNotifications.Instance.CancelLocalNotification("DailyActive", true, true);

				if (DataTables.instance.balanceData.Notifications.dailyActiveRemainderDays == null)
					return;

				var now = DateTime.UtcNow;
				// Schedules one reminder per positive day count in the balance data. For example,
				// {1, 3, 7} schedules reminders at now plus 1, 3 and 7 days; zero or negative
				// entries are skipped.
				foreach (var days in DataTables.instance.balanceData.Notifications.dailyActiveRemainderDays)
				{
					if (days > 0)
					{
						PresentationNotifications.Instance.SetNotification("DailyActive", now + TimeSpan.FromDays(days), false);
					}
				}
			}
			catch (Exception exception)
			{
				GalraLio.Debug.LogErrorFormat("Exception while trying to set 'DailyActive' notification: {0}.", exception);
			}
		}

		#region Callbacks
		public override void OnGameStarted(bool isInitialSave)
		{
		}
		#endregion


		#region Events Callbacks
		private void OnLevelUp(int level)
		{
		}
		#endregion
	}
}

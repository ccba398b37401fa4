/*
 * Supplies the data and click behaviour behind each zone sign. Small UnityWeld-bound template
 * classes carry what a sign shows in each state. A ZoneInfoProvider subclass per zone builds one
 * of those templates in Refresh, stores it in CurrentTemplate and so raises TemplateChanged for
 * listeners. The base Refresh turns the sprites from GetStatusIcons into a list of info icons,
 * grouping identical sprites and putting the largest group first. Subclasses also override
 * OnSignClicked to open a window, click a scene opener or move to a room.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalraLio.MyGym.Core;
using GalraLio.MyGym.Core.Assets;
using GalraLio.MyGym.Core.Strange.Signals;
using GalraLio.MyGym.Data;
using GalraLio.MyGym.Data.Person;
using GalraLio.MyGym.Data.Room;
using GalraLio.MyGym.Logic;
using GalraLio.MyGym.Logic.Achievements.Facade;
using GalraLio.MyGym.Logic.Common.SkipLogic;
using GalraLio.MyGym.Logic.Estate.Facade;
using GalraLio.MyGym.Logic.Facades;
using GalraLio.MyGym.Logic.JuiceBar.Facade;
using GalraLio.MyGym.Logic.PlayerProfile;
using GalraLio.MyGym.Logic.Quests.Facade;
using GalraLio.MyGym.Logic.Quests.SportQuest.SportLaneQuest.Facade;
using GalraLio.MyGym.Logic.Rooms.Facade;
using GalraLio.MyGym.Logic.Rooms.Types;
using GalraLio.MyGym.Logic.SportAgency.Facade;
using GalraLio.MyGym.Logic.Storables;
using GalraLio.MyGym.Presentation.Openers;
using GalraLio.MyGym.View.UI.Windows.General;
using GalraLio.MyGym.View.UI.WindowTypes;
using UnityEngine;
using UnityWeld.Binding;
using Base = GalraLio.MyGym.Logic.Persons;
using Info = GalraLio.MyGym.Data.Person.Info;
using Presenters = GalraLio.MyGym.Presentation.Facades;

namespace GalraLio.MyGym.View.UI.GlobalView
{
    /// <summary>
    /// Base type of the value held in CurrentTemplate; each subclass carries the bound data for one
    /// sign state.
    /// </summary>
    [Binding]
    public abstract class ZoneSignTemplate
    {
    }

    /// <summary>
    /// Carries no data; the type alone marks the state.
    /// </summary>
    [Binding]
    public class LockedZone : ZoneSignTemplate
    {
    }

    [Binding]
    public class AvailableForUnlockZone : ZoneSignTemplate
    {
    }

    [Binding]
    public class UnlockingZone : ZoneSignTemplate
    {
        readonly ITimedProcess timedProcess;

        /// <summary>
        /// Fraction of the process already done: with TotalTime 60 and TimeLeft 15 this gives 1 -
        /// 15/60 = 0.75.
        /// </summary>
        [Binding]
        public float TimeProcess => 1 - timedProcess.TimeLeft / timedProcess.TotalTime;

        [Binding]
        public string Text
        {
            get
            {
                var timeLeft = timedProcess.TimeLeft;
                // Once less than one second remains, the localized completed text replaces the
                // countdown.
                if (timeLeft < 1) return Loc.Get("idCompleted");
                return PrintHelper.GetTimeString(timeLeft);
            }
        }

        /// <summary>
        /// Both bound properties read the process on every access, so they advance without building
        /// a new template.
        /// </summary>
        public UnlockingZone(ITimedProcess timedProcess)
        {
            this.timedProcess = timedProcess;
        }
    }

    [Binding]
    public class StorageZone : ZoneSignTemplate
    {
        /// <summary>
        /// Filled once by StorageZoneInfoProvider.Refresh; the values stay as they were until the
        /// next Refresh.
        /// </summary>
        [Binding]
        public bool IsFull { get; set; }
        [Binding]
        public bool IsUpgradeAvailable { get; set; }
        [Binding]
        public string Text { get; set; }
    }

    /// <summary>
    /// Used by HqZoneInfoProvider: a sprite with a counter text, flagged available when the counter
    /// is above zero.
    /// </summary>
    [Binding]
    public class ZoneWithTextTemplate : ZoneSignTemplate
    {
        [Binding]
        public bool IsAvailable { get; set; }
        [Binding]
        public string Text { get; set; }
        [Binding]
        public Sprite Sprite { get; set; }
    }

    /// <summary>
    /// Per-zone source of the sign's name, template and click action, resolved by zone in
    /// ZoneSign.Start; WindowRequestSignal is injected for subclasses to dispatch windows.
    /// </summary>
    public abstract class ZoneInfoProvider
    {
        /// <summary>
        /// Template shown until the first Refresh assigns a new one.
        /// </summary>
        ZoneSignTemplate template = new UnlockedZone();

        [Inject]
        public WindowRequestSignal WindowRequestSignal { get; set; }

        public virtual string Name => Loc.Get(ZoneNameKey);

        public virtual bool NeedShortSign => false;

        public ZoneSignTemplate CurrentTemplate
        {
            get { return template; }
            // Every assignment raises TemplateChanged synchronously, even when the same instance
            // is assigned again.
            protected set
            {
                template = value;

                TemplateChanged();
            }
        }

        public virtual bool ShouldMoveCameraManually => true;

        /// <summary>
        /// Example: sprites A, B, A become groups A(2) and B(1), so the icons come out A, A, B.
        /// GroupBy keeps first-appearance order and OrderByDescending is stable, so groups of equal
        /// size keep that order.
        /// </summary>
        protected void ShowStatusIcons()
        {
            var unlocked = new UnlockedZone();

            // GetStatusIcons is a lazy iterator, so the subclass's queries against game state run
            // here, during AddRange.
            var icons = GetStatusIcons()
                .Select(sprite => new ZoneInfoStatusIcon(sprite));

            var iconsGrouped = icons
                .GroupBy(icon => icon.Sprite)
                .OrderByDescending(group => group.Count())
                .SelectMany(group => group);

            unlocked.InfoIcons.AddRange(iconsGrouped);

            CurrentTemplate = unlocked;
        }

        /// <summary>
        /// Yields nothing by default, so a provider that does not override it gets a template with
        /// no info icons.
        /// </summary>
        protected virtual System.Collections.Generic.IEnumerable<Sprite> GetStatusIcons()
        {
            yield break;
        }

        /// <summary>
        /// Subclasses that override this without calling the base set their own template and show
        /// no status icons.
        /// </summary>
        public virtual void Refresh()
        {
            ShowStatusIcons();
        }

        /// <summary>
        /// Starts with an empty handler so the CurrentTemplate setter can invoke it with no
        /// subscribers.
        /// </summary>
        public event Action TemplateChanged = () => { };
        public virtual void OnSignClicked(){}

        /// <summary>
        /// Name localizes this key; DefaultZoneInfoProvider overrides both Name and the key to
        /// empty strings.
        /// </summary>
        protected virtual string ZoneNameKey { get; } = string.Empty;
    }

    public class DefaultZoneInfoProvider : ZoneInfoProvider
    {
        protected override string ZoneNameKey => string.Empty;

        public override string Name => string.Empty;
    }

}


namespace GalraLio.MyGym.View.UI.GlobalView.Zones
{
    /// <summary>
    /// Adds one coin icon for every completed sell slot, so three finished sales give three coin
    /// icons in a single group.
    /// </summary>
    public class SportAgencyZoneInfoProvider : UnblockableZoneInfoProvider
    {
        [Inject]
        public LogicSportAgency SportAgency { get; set; }

        public override bool NeedShortSign => true;

        protected override string ZoneNameKey => "sportAgencyHeader";

        protected override CanUseFeatureResult FeatureAvailable => SportAgency.CanUseMyFeature;

        protected override ITimedProcess TimedProcess => null;

        public override bool ShouldMoveCameraManually => false;

        protected override IEnumerable<Sprite> GetStatusIcons()
        {
            foreach (var sellSlot in SportAgency.slotsSell)
            {
                if (sellSlot.complete)
                {
                    yield return Icons.GlobalView.CoinsRewardAvailable;
                }
            }
        }

        public override void OnSignClicked()
        {
            // Looks the opener up in the scene at click time and forwards the click to it.
            UnityEngine.Object.FindObjectOfType<SportAgencyOpener>().TryClick(); 
        }
    }

    /// <summary>
    /// FeatureAvailable is always DependencyLocked here, and a click opens the locked-feature
    /// window in its coming-soon form.
    /// </summary>
    public sealed class FootballStadiumZoneInfoProvider : UnblockableZoneInfoProvider
    {
        [Inject]
        public WindowWithOptionsRequest WindowWithOptionsRequest { private get; set; }

        protected override string ZoneNameKey => "idFootballStadium";

        public override bool ShouldMoveCameraManually => false;

        public override void OnSignClicked()
        {
            base.OnSignClicked();

            var options = new FeatureLockedWindowOptions { IsComingSoon = true };
            WindowWithOptionsRequest.Dispatch(new StadiumLocked(), options);
        }

        protected override CanUseFeatureResult FeatureAvailable => new CanUseFeatureResult(CanUseFeatureResult.ResultType.DependencyLocked);

        protected override ITimedProcess TimedProcess => null;
    }

    /// <summary>
    /// Same behaviour as the football stadium: always DependencyLocked, and a click opens the
    /// coming-soon locked window.
    /// </summary>
    public sealed class TennisStadiumZoneInfoProvider : UnblockableZoneInfoProvider
    {
        [Inject]
        public WindowWithOptionsRequest WindowWithOptionsRequest { private get; set; }

        protected override string ZoneNameKey => "idTennisStadium";

        public override bool ShouldMoveCameraManually => false;
        
        public override void OnSignClicked()
        {
            base.OnSignClicked();

            var options = new FeatureLockedWindowOptions { IsComingSoon = true };
            WindowWithOptionsRequest.Dispatch(new StadiumLocked(), options);
        }

        protected override CanUseFeatureResult FeatureAvailable => new CanUseFeatureResult(CanUseFeatureResult.ResultType.DependencyLocked);

        protected override ITimedProcess TimedProcess => null;
    }

    /// <summary>
    /// Status icons come from juicer clients first, then from fruit trees and uncollected juices.
    /// The unlock timer is the JuiceCafeRoom's Skippable.
    /// </summary>
    public class JuiceBarZoneInfoProvider : UnblockableZoneInfoProvider
    {
        [Inject]
        public LogicJuiceBar JuiceBar { get; set; }

        [Inject]
        public Base.IPersonManager PersonManager { get; set; }

        [Inject]
        public LogicQuests Quests { get; set; }

        [Inject]
        public IRoomManager RoomManager { get; set; }

        protected override string ZoneNameKey => "unlockJuiceBarHeader";

        protected override CanUseFeatureResult FeatureAvailable => JuiceBar.CanUseMyFeature;

        protected override ITimedProcess TimedProcess => RoomManager.Get<JuiceCafeRoom>().Skippable;

        protected override IEnumerable<Sprite> GetStatusIcons()
        {
            var clients = PersonManager.persons.Values.OfType<Info.IPersonJuicerInfo>();

            // Each client gives at most one icon: coins when its quest is completed but not
            // claimed, otherwise a new-client icon while it is in Workout, otherwise none.
            foreach(var client in clients)
            {
                var quest = Quests.juiceQuests.GetQuest(client.id);
                if (quest != null && quest.Completed && !quest.Claimed)
                {
                    yield return Icons.GlobalView.CoinsRewardAvailable;
                    continue;
                }

                if (client.state == PersonState.Workout)
                {
                    yield return Icons.GlobalView.NewClient;
                    continue;
                }
            }

            // A tree adds the icon of its storable type only while it is at cap.
            foreach (var tree in JuiceBar.FruitTrees.Values) {
                if (tree.IsAtCap)
                    yield return Storable.GetIcon(tree.Definition.type);
            }

            // One icon per uncollected juice, so two of the same juice form one group of two.
            foreach(var juice in JuiceBar.UncollectedJuices)
                yield return Storable.GetIcon(juice);
        }

        public override void OnSignClicked()
        {
            // The null-conditional makes the click do nothing when no juice bar presenter is in
            // the scene.
            UnityEngine.Object.FindObjectOfType<Presenters.PresentationJuiceBarGame>()?.CityClickLocker();
        }
    }

    /// <summary>
    /// The unlock timer is the SportClubRoom's Skippable. A click branches on FeatureAvailable to
    /// show the locked view or move to the room.
    /// </summary>
    public class SportClubZoneInfoProvider : UnblockableZoneInfoProvider
    {
        [Inject]
        public LogicSportsmen Sportsmen { get; set; }

        [Inject]
        public SportLaneQuestLogic Quests { get; set; }

        [Inject]
        public IRoomManager RoomManager { get; set; }

        protected override string ZoneNameKey => "unlockSportClubHeader";

        protected override CanUseFeatureResult FeatureAvailable => Sportsmen.CanUseMyFeature;

        protected override ITimedProcess TimedProcess => RoomManager.Get<SportClubRoom>().Skippable;

        protected override IEnumerable<Sprite> GetStatusIcons()
        {
            // The lane-quest icon appears in every quest state except WaitForNewQuests.
            if (Quests.CurrentLaneQuest.State != Logic.Quests.SportQuest.SportLaneQuest.LaneQuestState.WaitForNewQuests)
            {
                yield return Icons.GlobalView.LaneQuestsAvailable;
            }

            // Each sportsman in ExerciseComplete adds the icon for its sportsman type.
            var readySportsmen = Sportsmen.members
                .Where(
                    sportsman => 
                        sportsman.state == PersonState.ExerciseComplete
                );

            foreach(var sportsman in readySportsmen)
            {
                yield return SingletonResource<GUICollections>.instance.sportsmenIcons.GetSportsmanIcon(sportsman.sportsmanType);
            }

            var skippable = RoomManager.Get<SportClubRoom>().Skippable;
            // A finished, non-disabled skip timer means an expansion is ready. Expand level 1
            // shows the boxing icon and level 2 the tennis icon; any other level adds nothing.
            if(skippable != null && skippable.SkipMode != SkipMode.Disable && skippable.TimeLeft <= 0)
            {
                var roomExpandStage = RoomManager.Get<SportClubRoom>().ExpandLevel;
                if(roomExpandStage == 1)
                {
                    yield return Icons.GlobalView.BoxingRoomIcon;
                }
                else if(roomExpandStage == 2)
                {
                    yield return Icons.GlobalView.TennisRoomIcon;
                }
            }
        }

        public override void OnSignClicked()
        {
            // The room name forms the localization key unlock{roomName}Message, which is formatted
            // with the level the feature reports.
            var roomName = RoomManager.GetRoomNameOfType(RoomType.SportClub);
            var resultType = FeatureAvailable.Type;
            // LockedNeededLevel shows the locked view; CanUse, AvailableForUnlock and Pending
            // instead try to move to the room, and any other result does nothing.
            if (resultType == CanUseFeatureResult.ResultType.LockedNeededLevel)
            {
                UnityEngine.Object.FindObjectOfType<Presenters.RoomsPresenterBase>()
                    .GetRoomOfType(RoomType.SportClub)
                    .ShowLockedView(Loc.Get($"unlock{roomName}Message", FeatureAvailable.Level));
            }
            else if (resultType == CanUseFeatureResult.ResultType.CanUse || resultType == CanUseFeatureResult.ResultType.AvailableForUnlock || resultType == CanUseFeatureResult.ResultType.Pending)
            {
                RoomManager.TryTransitTo(RoomType.SportClub);
            }
        }
    }

    /// <summary>
    /// Storage replaces the status-icon template with a StorageZone on every Refresh, so
    /// GetStatusIcons is not used.
    /// </summary>
    public class StorageZoneInfoProvider : ZoneInfoProvider
    {
        private StorageOpener _storageOpener;

        [Inject]
        public IPlayerProfileManager PlayerProfile { get; set; }

        [Inject]
        public IStorage Storage { get; set; }

        protected override string ZoneNameKey => "storageHeader";

        /// <summary>
        /// Looks the opener up in the scene and caches it. Unity's null check also treats a
        /// destroyed object as null, so the lookup runs again after the opener is destroyed.
        /// </summary>
        private StorageOpener StorageOpener
        {
            get
            {
                if(_storageOpener == null) _storageOpener = UnityEngine.Object.FindObjectOfType<StorageOpener>();
                return _storageOpener;
            }
        }

        public override bool NeedShortSign => true;

        public override bool ShouldMoveCameraManually => false;

        public override void Refresh()
        {
            var storageZone = new StorageZone
            {
                IsUpgradeAvailable = PlayerProfile.CanSpend(Storage.CapacityUpgradeCost.ToItemPrice(), false),
                IsFull = Storage.IsFull,
                Text = $"{Storage.CountTotal}/{Storage.Capacity}"
            };

            CurrentTemplate = storageZone;
        }

        public override void OnSignClicked()
        {
            // Forwards the click to the cached scene opener.
            StorageOpener.TryClick();
        }
    }

    /// <summary>
    /// Same pattern as the stadium zones: always DependencyLocked, and a click opens the beach
    /// locked window as coming soon.
    /// </summary>
    public sealed class BeachVolleyballZoneInfoProvider : UnblockableZoneInfoProvider
    {
        [Inject]
        public WindowWithOptionsRequest WindowWithOptionsRequest { private get; set; }

        protected override string ZoneNameKey => "idBeachVolleyball";

        public override bool ShouldMoveCameraManually => false;

        public override void OnSignClicked()
        {
            base.OnSignClicked();

            var options = new FeatureLockedWindowOptions { IsComingSoon = true };
            WindowWithOptionsRequest.Dispatch(new BeachLocked(), options);
        }

        protected override CanUseFeatureResult FeatureAvailable => new CanUseFeatureResult(CanUseFeatureResult.ResultType.DependencyLocked);

        protected override ITimedProcess TimedProcess => null;
    }

    /// <summary>
    /// Uses a fixed name with no localization lookup. The sign shows a counter of achievement tasks
    /// waiting to be claimed, and a click dispatches the HQ window.
    /// </summary>
    public class HqZoneInfoProvider : ZoneInfoProvider
    {
        [Inject]
        public LogicRankAchievements Achievements { private get; set; }

        public override string Name => "HQ";

        public override bool NeedShortSign => true;

        public override bool ShouldMoveCameraManually => false;

        public override void Refresh()
        {
            // Counts tasks that are completed but not yet claimed. With 3 such tasks the template
            // is available with text "3"; with none it is unavailable with text "0".
            var claimable = Achievements.tasks.Count(t => t.completed && !t.claimed);

            var zone = new ZoneWithTextTemplate()
            {
                IsAvailable = claimable > 0,
                Text = claimable.ToString(),
                Sprite = Icons.GlobalView.GotAchievements
            };

            CurrentTemplate = zone;
        }

        public override void OnSignClicked()
        {
            WindowRequestSignal.Dispatch(new HQ());
        }
    }

    /// <summary>
    /// Status icons come from visitor clients and from broken equipment. Click and camera behaviour
    /// are inherited from ZoneInfoProvider.
    /// </summary>
    public class GymZoneInfoProvider : ZoneInfoProvider
    {
        [Inject]
        public Base.IPersonManager PersonManager { get; set; }
        [Inject]
        public IEquipmentManager EquipmentManager { get; set; }
        [Inject]
        public LogicQuests Quests { get; set; }

        protected override string ZoneNameKey => "NotificationDailyQuestTitle";

        protected override IEnumerable<Sprite> GetStatusIcons()
        {
            var clients = PersonManager.persons.Values.OfType<Info.IPersonVisitorInfo>();

            foreach(var client in clients)
            {
                // An idle visitor always shows the new-client icon, whatever its quest state.
                if(client.state == PersonState.Idle)
                {
                    yield return Icons.GlobalView.NewClient;

                    continue;
                }

                // Apart from idle ones, only visitors in ExerciseComplete that have a quest add an
                // icon.
                if(client.state != PersonState.ExerciseComplete) continue;

                var quest = Quests.visitorQuests.GetVisitorQuest(client.id);
                if (quest == null) continue;

                // An unfinished quest still shows the new-client icon. A finished one shows
                // trainer-complete for trainer clients, otherwise the athlete reward when the
                // visitor should become a sportsman, otherwise coins.
                if (!quest.Completed)
                {
                    yield return Icons.GlobalView.NewClient;
                }
                else
                {
                    if (client is Info.IPersonTrainerClientInfo)
                    {
                        yield return Icons.GlobalView.TrainerWorkComplete;
                        continue;
                    }

                    if (quest.ShouldBecomeSportsman)
                    {
                        yield return Icons.GlobalView.AthletRewardAvailable;
                    }
                    else
                    {
                        yield return Icons.GlobalView.CoinsRewardAvailable;
                    }
                }
            }

            var equips = EquipmentManager.Equipments.Values;
            // Each broken piece of equipment adds one broken-equipment icon, so several breakdowns
            // form one larger group.
            foreach(var equip in equips)
            {
                if(equip.isBroken)
                { 
                    yield return Icons.GlobalView.BrokenEquipment;
                }
            }
        }
    }
}

/*
 * Controls entry to the sport agency building. Once the game has started, it places a clickable
 * overhead icon at a child named icon_attachment under the object tagged SportAgency. The icon is
 * shown only while the feature is usable, and it is refreshed on level-up and on room size
 * changes. A click, whether on the building or on the icon, either shows a locked window
 * explaining the unlock condition or opens the sport agency view. The listeners added during setup
 * are removed in OnDestroy.
 */
using System;
using GalraLio.MyGym.Core.Strange.Signals;
using GalraLio.MyGym.Data;
using GalraLio.MyGym.Logic;
using GalraLio.MyGym.Logic.SportAgency;
using GalraLio.MyGym.Logic.SportAgency.Facade;
using GalraLio.MyGym.Logic.Tutorial;
using GalraLio.MyGym.Presentation.Facades;
using GalraLio.MyGym.View.UI;
using GalraLio.MyGym.View.UI.OverheadUI;
using GalraLio.MyGym.View.UI.OverheadUI.Components;
using GalraLio.MyGym.View.UI.OverheadUI.Data;
using GalraLio.MyGym.View.UI.WindowTypes;
using GalraLio.MyGym.View.UI.Windows.General;
using UnityEngine;
using UnityEngine.EventSystems;

namespace GalraLio.MyGym.Presentation.Openers
{
    public class SportAgencyOpener : FeatureOpener
    {
        public static readonly string sportAgencyTag = "SportAgency";
        private static readonly string iconAttachmentObjectName = "icon_attachment";

        /// <summary>
        /// Optional overhead icon holder. When it is null, setup logs a warning and skips icon
        /// creation, but still subscribes to the update events.
        /// </summary>
        public SingleActionIcon.Holder overheadIcon;

        [Inject]
        public LogicSportAgency LogicSportAgency { get; set; }

        [Inject]
        public LogicTutorial LogicTutorial { get; set; }

        [Inject]
        public WindowWithOptionsRequest WindowWithOptionsRequest { get; set; }

        [Inject]
        public LevelUpSignal LevelUpSignal { get; set; }

        protected override void PrepareClickHandler()
        {
            base.PrepareClickHandler();

            if (overheadIcon != null)
            {
                GameObject mainGameObject = GameObject.FindGameObjectWithTag(sportAgencyTag);
                if (mainGameObject != null)
                {
                    Transform attachmentObject = mainGameObject.transform.Find(iconAttachmentObjectName);
                    if (attachmentObject != null)
                    {
                        // The icon is only created when the tagged object and its attachment child
                        // both exist. Otherwise it stays uninstantiated, and UpdateOverheadUi
                        // skips it because the icon is null.
                        overheadIcon.Instantiate(this, true);
                        // Icon clicks go through TryClick, so they get the same main-mode or
                        // demo-mode gate as code-driven clicks.
                        overheadIcon.instance.onClick.AddListener(OnOverheadUiClick);
                        // The world position is captured once from the attachment's current
                        // position. If the building moves later, the icon does not follow it.
                        overheadIcon.icon.worldPositionProvider = new FixedWorldPositionProvider(attachmentObject.position, true);
                        new OverheadUIDataBuildings
                        {
                            state = OverheadUIDataBuildings.State.SportAgency
                        }.ApplyData(overheadIcon.instance);

                        UpdateOverheadUi();
                    }
                }
            }
            else
            {
                Debug.LogWarningFormat("{0}: Missing Overhead UI Icon prefab.", GetType().Name);
            }

            // Listeners are added every time this runs, and removed in OnDestroy.
            LevelUpSignal.AddListener(OnLevelUp);
            LogicSportAgency.onRoomSizeUpdated += OnRoomUpdated;
        }

        private void OnLevelUp(int level)
        {
            UpdateOverheadUi();
        }

        private void OnOverheadUiClick()
        {
            TryClick();
        }

        private void OnRoomUpdated(Logic.Rooms.Room room)
        {
            UpdateOverheadUi();
        }

        private void UpdateOverheadUi()
        {
            if (overheadIcon != null && overheadIcon.icon != null)
            {
                // Visibility follows CanUse only. For example, after a level-up that unlocks the
                // feature, the icon appears. While it is locked for any reason, the icon stays
                // hidden.
                overheadIcon.icon.gameObject.SetActive(LogicSportAgency.CanUseMyFeature.CanUse);
            }
        }

        protected override void OnClick(BaseEventData arg)
        {
            // Clicks are ignored entirely while the club is in edit mode.
            if (LogicSportAgency.isClubInEditMode)
            {
                return;
            }
            
            // A running tutorial blocks the click unless it is the sport agency tutorial itself,
            // which needs the click to proceed.
            if (LogicTutorial.IsAnyTutorialRunning &&
                !LogicSportAgency.isSportAgencyTutorialRunning)
            {
                return;
            }

            var result = LogicSportAgency.CanUseMyFeature;

            switch (result.Type)
            {
                case CanUseFeatureResult.ResultType.DependencyLocked:
                    // Both locked cases open the same window type and differ only in the localized
                    // description. The level case passes result.Level into the message.
                    WindowWithOptionsRequest.Dispatch(new SportAgencyLocked(), 
                        new FeatureLockedWindowOptions {Description = Loc.Get("sportAgencyUnlockMsg")});
                    break;
                case CanUseFeatureResult.ResultType.LockedNeededLevel:
                    WindowWithOptionsRequest.Dispatch(new SportAgencyLocked(),
                        new FeatureLockedWindowOptions {Description = Loc.Get("sportAgencyUnlockLVL", result.Level)});
                    break;
                case CanUseFeatureResult.ResultType.CanUse:
                    // Looks up the presentation object in the scene at click time, so one must
                    // exist when the feature is usable.
                    FindObjectOfType<PresentationSportAgency>().ShowView();
                    break;
                default:
                    // Any result type not handled above is treated as an error rather than
                    // silently ignored.
                    throw new ArgumentOutOfRangeException();
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // The null checks let destruction proceed even when the injected properties were never
            // set.
            LevelUpSignal?.RemoveListener(OnLevelUp);
            if (LogicSportAgency != null) LogicSportAgency.onRoomSizeUpdated -= OnRoomUpdated;
        }
    }
}

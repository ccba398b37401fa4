/*
 * Sets up the game's dependency context in three steps. mapBindings binds services, scene views,
 * data, saves, logic and commands. postBindings turns each add-on into a custom-flow module and
 * creates the logic singletons ahead of time. Launch starts every add-on by name; each module
 * waits for the add-ons of higher priority, installs itself and reports ready. Once all are ready,
 * the flow dispatches StartupSignal, which runs the startup commands one after another and only
 * once. The context's own TutorialStateProvider is bound early and gets its LogicTutorial later.
 */
using System.Collections.Generic;
using System.Linq;
using strange.extensions.context.impl;
using strange.extensions.signal.impl;
using GalraLio.MyGym.Core.Advertisements;
using GalraLio.MyGym.Core.Advertisements.Networks;
using GalraLio.MyGym.Core.Analytics;
using GalraLio.MyGym.Core.Analytics.Platforms;
using GalraLio.MyGym.Core.Custom;
using GalraLio.MyGym.Core.Network;
using GalraLio.MyGym.Core.Network.Friends;
using GalraLio.MyGym.Core.PlatformSpecific;
using GalraLio.MyGym.Core.Sessions;
using GalraLio.MyGym.Core.Social;
using GalraLio.MyGym.Core.Strange.Commands;
using GalraLio.MyGym.Core.Strange.Commands.Startup;
using GalraLio.MyGym.Core.Strange.Commands.Technical;
using GalraLio.MyGym.Core.Strange.Entities;
using GalraLio.MyGym.Core.Strange.Signals;
using GalraLio.MyGym.Data;
using GalraLio.MyGym.Logic;
using GalraLio.MyGym.Logic.Achievements.Facade;
using GalraLio.MyGym.Logic.Core;
using GalraLio.MyGym.Logic.Core.Saves;
using GalraLio.MyGym.Logic.Core.Saves.Conflicts;
using GalraLio.MyGym.Logic.Core.Saves.Packers;
using GalraLio.MyGym.Logic.Core.Saves.Parsers;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.MyGym.Logic.Estate.Facade;
using GalraLio.MyGym.Logic.Facades;
using GalraLio.MyGym.Logic.JuiceBar.Facade;
using GalraLio.MyGym.Logic.Notifications.Facade;
using GalraLio.MyGym.Logic.Persons;
using GalraLio.MyGym.Logic.PlayerProfile;
using GalraLio.MyGym.Logic.Quests.Facade;
using GalraLio.MyGym.Logic.Quests.SportQuest.SportLaneQuest.Facade;
using GalraLio.MyGym.Logic.Rewards;
using GalraLio.MyGym.Logic.Rooms.Facade;
using GalraLio.MyGym.Logic.Rooms.Types;
using GalraLio.MyGym.Logic.Scenarios;
using GalraLio.MyGym.Logic.Scenarios.CutScenes;
using GalraLio.MyGym.Logic.Scenarios.Tutorial;
using GalraLio.MyGym.Logic.Shop.Facade;
using GalraLio.MyGym.Logic.SportAgency.Facade;
using GalraLio.MyGym.Logic.Storables;
using GalraLio.MyGym.Logic.Trainers.Facade;
using GalraLio.MyGym.Logic.Tutorial;
using GalraLio.MyGym.Logic.Tutorial.CutScenes;
using GalraLio.MyGym.Logic.WheelOfFortune;
using GalraLio.MyGym.Logics;
using GalraLio.MyGym.Modules;
using GalraLio.MyGym.Modules.JuiceBar;
using GalraLio.MyGym.Modules.Xmas.Logic;
using GalraLio.MyGym.View.Rewards;
using GalraLio.MyGym.View.UI;
using GalraLio.MyGym.View.UI.GlobalView;
using GalraLio.MyGym.View.UI.GlobalView.Zones;
using GalraLio.MyGym.View.UI.Windows.Dialogs;
using Modules.WheelOfFortune.Views.Zones;
using UnityEngine;

namespace GalraLio.MyGym.Core.Strange
{
    /// <summary>
    /// The game's context: binds the program's classes, installs the add-ons and runs the startup
    /// commands one after the other; a retained command holds the startup until it releases.
    /// </summary>
    public class GameContext : Context
    {
        /// <summary>
        /// Dispatched once by Launch; the startup commands are bound to it in sequence.
        /// </summary>
        public class StartupSignal : Signal
        {
        }

        /// <summary>
        /// The custom flow's emitter of one add-on: installs it.
        /// </summary>
        [Implements]
        public class InstallAddonSignal<TAddon> : Signal where TAddon : IAddonInstaller
        {
        }

        /// <summary>
        /// This array is static, so every GameContext shares the same installer objects. Launch
        /// dispatches in array order, but the priorities decide which add-on waits for which.
        /// </summary>
        private static readonly IAddonInstaller[] addons = { new JuiceBarInstaller(), new XmasInstaller() };

        /// <summary>
        /// Bound as ITutorialStateProvider while mapping, but it gets its LogicTutorial only in
        /// postBindings, so any reader before then sees it without one.
        /// </summary>
        private readonly TutorialStateProvider tutorialState = new TutorialStateProvider();

        public GameContext(GameContextView view) : base(view)
        {
        }

        protected override void mapBindings()
        {
            // The cast requires the context view to be a GameContextView.
            var view = (GameContextView)contextView;
            injectionBinder.Bind<ICoroutineProvider>().ToValue(view);
            // The same view is bound twice: once unnamed and once under the name "Global".
            injectionBinder.Bind<ICoroutineProvider>().ToValue(view).ToName("Global");

            // Settings, platform and services
            injectionBinder.Bind<NetworkSettings>().ToSingleton();
            injectionBinder.Bind<AppSettings>().ToSingleton();
            injectionBinder.Bind<DebugSettings>().ToSingleton();
            injectionBinder.Bind<InspectorSettings<GameplaySetup>>().ToSingleton();
            // Every platform other than Android, not just the editor, gets an EditorPlatform.
            Platform platform = Application.platform == RuntimePlatform.Android ? new AndroidPlatform() : new EditorPlatform();
            // One platform object serves four bindings, so all four interfaces share its state.
            injectionBinder.Bind<Platform>().ToValue(platform);
            injectionBinder.Bind<IStoreOpener>().ToValue(platform);
            injectionBinder.Bind<IAppodealKeyProvider>().ToValue(platform);
            injectionBinder.Bind<ISocialNetworksProvider>().ToValue(platform);
            injectionBinder.Bind<IServerApi>().To<ServerApi>().ToSingleton();
            // One SocialManager answers both ISocialManager and IFriendsManager.
            var social = new SocialManager();
            injectionBinder.Bind<ISocialManager>().ToValue(social);
            injectionBinder.Bind<IFriendsManager>().ToValue(social);
            injectionBinder.Bind<IAnalytics>().To<AnalyticsManager>().ToSingleton();
            injectionBinder.Bind<SoomlaGlobalContext>().ToSingleton();
            injectionBinder.Bind<StartupWatch>().ToSingleton();
            injectionBinder.Bind<CustomFlowBinder>().ToSingleton();
            injectionBinder.Bind<SignalScheduler>().ToSingleton();
            injectionBinder.Bind<GameSignalsScheduler>().ToSingleton();
            injectionBinder.Bind<IAdvertisementNetwork>().To<AppodealExtension>().ToSingleton();
            injectionBinder.Bind<ITutorialStateProvider>().ToValue(tutorialState);
            injectionBinder.Bind<LogicAdvertisements>().ToSingleton();

            // Scene views
            injectionBinder.Bind<IModalConfirmWindow>().ToValue(GUIRoot.instance.confirmWnd);
            injectionBinder.Bind<IModalDialog>().ToValue(GUIRoot.instance.confirmWnd);
            // FindObjectOfType runs now and sees only active objects, so an active SplashView must
            // exist before the context maps its bindings.
            injectionBinder.Bind<ISplash>().ToValue(Object.FindObjectOfType<SplashView>());
            injectionBinder.Bind<IVisualRewarder>().To<VisualRewarder>().ToSingleton();
            // Each zone gets its own named ZoneInfoProvider binding; consumers pick one by
            // injecting with the GameZone as the name.
            BindZone<GymZoneInfoProvider>(GameZone.Gym);
            BindZone<SportClubZoneInfoProvider>(GameZone.SportClub);
            BindZone<JuiceBarZoneInfoProvider>(GameZone.JuiceBar);
            BindZone<SportAgencyZoneInfoProvider>(GameZone.SportAgency);
            BindZone<StorageZoneInfoProvider>(GameZone.Storage);
            BindZone<HqZoneInfoProvider>(GameZone.HQ);
            BindZone<WheelOfFortuneZoneInfoProvider>(GameZone.WheelOfFortune);
            BindZone<FootballStadiumZoneInfoProvider>(GameZone.FootballStadium);
            BindZone<TennisStadiumZoneInfoProvider>(GameZone.TennisStadium);
            BindZone<BeachVolleyballZoneInfoProvider>(GameZone.BeachVolleyball);

            // Data and configs
            injectionBinder.Bind<DataTables>().ToValue(DataTables.instance);
            injectionBinder.Bind<RemoteConfiguration>().ToSingleton();
            injectionBinder.Bind<CurrencyFactory>().ToSingleton();
            // Two fetchers share one interface and are told apart by the FetcherOrigin name.
            injectionBinder.Bind<IConfigFetcher>().To<LocalConfigFetcher>().ToSingleton().ToName(RemoteConfiguration.FetcherOrigin.Local);
            injectionBinder.Bind<IConfigFetcher>().To<RemoteConfigFetcher>().ToSingleton().ToName(RemoteConfiguration.FetcherOrigin.Remote);

            // Game and saves
            injectionBinder.Bind<Game>().ToSingleton();
            injectionBinder.Bind<LogicGuard>().ToSingleton();
            injectionBinder.Bind<ISaver>().To<Saver>().ToSingleton();
            injectionBinder.Bind<ISaveParser>().To<JsonSaveParser>().ToSingleton();
            injectionBinder.Bind<ISavePacker>().To<EncryptedSavePacker>().ToSingleton();
            injectionBinder.Bind<SavePipeline>().ToSingleton();
            injectionBinder.Bind<LocallySavedData>().ToSingleton();
            injectionBinder.Bind<SaveHolder>().ToSingleton();
            // The two save workers are told apart by the names "Offline" and "Online".
            injectionBinder.Bind<ISaveIoWorker>().To<LocalSaveIoWorker>().ToSingleton().ToName("Offline");
            injectionBinder.Bind<ISaveIoWorker>().To<OnlineSaveIoWorker>().ToSingleton().ToName("Online");
            // This is the only binding in the Game and saves group without ToSingleton, so each
            // injection gets a new LatestSaveConflictSolver.
            injectionBinder.Bind<IAutoConflictSolver>().To<LatestSaveConflictSolver>();
            injectionBinder.Bind<IPlayerProfileManager>().To<PlayerProfileManager>().ToSingleton();
            injectionBinder.Bind<IStorage>().To<Storage>().ToSingleton();
            injectionBinder.Bind<IRewarder>().To<Rewarder>().ToSingleton();
            injectionBinder.Bind<ShoppingProvider>().ToSingleton();
            injectionBinder.Bind<InAppPurchasesProcessor>().ToSingleton();

            // Logic
            injectionBinder.Bind<IRoomFactory>().To<RoomFactory>().ToSingleton();
            injectionBinder.Bind<IRoomManager>().To<RoomManager>().ToSingleton();
            injectionBinder.Bind<IPersonManager>().To<PersonManager>().ToSingleton();
            injectionBinder.Bind<IEquipmentManager>().To<EquipmentManager>().ToSingleton();
            injectionBinder.Bind<IScenarioRunner>().To<ScenarioRunner>().ToSingleton();
            injectionBinder.Bind<IWheelItemsProvider>().To<WheelItemsProvider>().ToSingleton();
            injectionBinder.Bind<WheelItemsFactory>().ToSingleton();
            // One provider object serves both tutorials and cut scenes.
            var scenarios = new ResourcesScenarioProvider();
            injectionBinder.Bind<ITutorialsProvider>().ToValue(scenarios);
            injectionBinder.Bind<ICutScenesProvider>().ToValue(scenarios);
            injectionBinder.Bind<CutScenesDirector>().ToSingleton();
            injectionBinder.Bind<TutorialSharedState>().ToSingleton();
            injectionBinder.Bind<Messaging>().ToSingleton();
            injectionBinder.Bind<LogicQuests>().ToSingleton();
            injectionBinder.Bind<SportLaneQuestLogic>().ToSingleton();
            injectionBinder.Bind<LogicJuiceBar>().ToSingleton();
            injectionBinder.Bind<LogicSportAgency>().ToSingleton();
            injectionBinder.Bind<LogicSportsmen>().ToSingleton();
            injectionBinder.Bind<LogicTrainers>().ToSingleton();
            injectionBinder.Bind<LogicRankAchievements>().ToSingleton();
            injectionBinder.Bind<LogicTutorial>().ToSingleton();
            injectionBinder.Bind<LogicWheelOfFortune>().ToSingleton();
            injectionBinder.Bind<LogicNotifications>().ToSingleton();
            injectionBinder.Bind<QuestSeen<Logic.Quests.DailyQuest.DailyQuest, Data.Quests.DailyQuest.DailyQuestData>>().ToSingleton();

            // Commands
            commandBinder.Bind<WriteSaveSignal>().To<WriteSaveCommand>();
            commandBinder.Bind<QuitFromApp>().To<QuitFromAppCommand>();
            commandBinder.Bind<ContactSupportRequest>().To<ContactSupportCommand>();
            commandBinder.Bind<InstallModuleChannel>().To<CustomFlowCommand>();
            // InSequence runs each command only after the previous one finishes, so a retained
            // command holds back the rest. ShowSplash comes first and RemoveSplash last, so the
            // splash covers the whole startup. Once removes the binding after the first dispatch.
            commandBinder.Bind<StartupSignal>()
                .To<ShowSplashCommand>()
                .To<InitAndroidOBBCommand>()
                .To<SetupGlobalComponentsCommand>()
                .To<InitConfigsFetchingCommand>()
                .To<CheckDebugSettingsCommand>()
                .To<InitNetworkCommand>()
                .To<InitSoomlaTracebackCommand>()
                .To<InititalizeAnalyticsCommand>()
                .To<PrepareGameLogicCommand>()
                .To<LaunchGameCommand>()
                .To<RemoveSplashCommand>()
                .InSequence().Once();
        }

        /// <summary>
        /// The add-ons are the custom flow's modules: each starts on its name once the add-ons of
        /// higher priority are ready, installs its app bindings, game components and logic, and
        /// reports "<name>Ready"; when all are ready the flow releases the startup. The logic
        /// components are made here, before LaunchGame loads the save into them;
        /// LogicNotifications needs its presenter and is made when it is injected.
        /// </summary>
        protected override void postBindings()
        {
            // Setting releaseEmitterType to StartupSignal makes the flow dispatch StartupSignal
            // once every module has reported ready.
            var flow = injectionBinder.GetInstance<CustomFlowBinder>();
            flow.releaseEmitterType = typeof(StartupSignal);
            var modules = new Dictionary<IAddonInstaller, CustomFlowBinder.Module>();
            // Add-ons are bound from the highest priority down, so an add-on's dependencies are
            // already in the dictionary when it is bound. With priorities 2 and 1, the priority-1
            // add-on waits for the other. Equal priorities never wait for each other because the
            // test is strict.
            foreach (var addon in addons.OrderByDescending(addon => addon.Priority))
            {
                // Builds the closed generic signal for this add-on, for example
                // InstallAddonSignal<JuiceBarInstaller>, so each add-on has its own emitter.
                var emitter = typeof(InstallAddonSignal<>).MakeGenericType(addon.GetType());
                // The module is started by the add-on's name and reports its ready key. Its
                // dependencies are the modules already bound with a strictly higher priority.
                var module = modules[addon] = flow.Bind(emitter, addon.Name, addon.Name + "Ready",
                    modules.Where(bound => bound.Key.Priority > addon.Priority).Select(bound => bound.Value).ToArray());
                ((Signal)injectionBinder.GetInstance(emitter)).AddListener(() =>
                {
                    // The app-level bindings come first, then the game-level ones, then logic
                    // preparation. Only after all three does the ready key go out on
                    // InstallModuleChannel, which is bound to CustomFlowCommand.
                    addon.AppContextInstaller.Install(injectionBinder, commandBinder);
                    addon.GameContextInstaller.Install(injectionBinder, commandBinder);
                    addon.LogicInitializer.Prepare();
                    injectionBinder.GetInstance<InstallModuleChannel>().Dispatch(module.ReadyKey);
                });
            }

            // Fills the provider that was bound during mapBindings, so tutorial queries work from
            // here on.
            tutorialState.LogicTutorial = injectionBinder.GetInstance<LogicTutorial>();
            // The returned instances are discarded; these calls only make the container create
            // each singleton now.
            injectionBinder.GetInstance<IPlayerProfileManager>();
            injectionBinder.GetInstance<IStorage>();
            injectionBinder.GetInstance<ShoppingProvider>();
            injectionBinder.GetInstance<IRoomManager>();
            injectionBinder.GetInstance<IPersonManager>();
            injectionBinder.GetInstance<IEquipmentManager>();
            injectionBinder.GetInstance<LogicQuests>();
            injectionBinder.GetInstance<SportLaneQuestLogic>();
            injectionBinder.GetInstance<LogicJuiceBar>();
            injectionBinder.GetInstance<LogicSportAgency>();
            injectionBinder.GetInstance<LogicSportsmen>();
            injectionBinder.GetInstance<LogicTrainers>();
            injectionBinder.GetInstance<LogicRankAchievements>();
            injectionBinder.GetInstance<LogicWheelOfFortune>();
        }

        /// <summary>
        /// Logs the startup's progress, then starts the add-ons; the last one ready starts the startup.
        /// </summary>
        public override void Launch()
        {
            // These listeners only log the startup's loading steps, game states and game start.
            injectionBinder.GetInstance<PerformingLoadingStep>().AddListener(step => Debug.Log("Loading step: " + step));
            injectionBinder.GetInstance<SwitchGameState>().AddListener(state => Debug.Log("Game state: " + state));
            injectionBinder.GetInstance<GameStarted>().AddListener(initial => Debug.Log("Game started, first session: " + initial));
            // Every add-on is dispatched right away; the flow itself holds back the ones whose
            // dependencies are not ready yet.
            foreach (var addon in addons)
                injectionBinder.GetInstance<InstallModuleChannel>().Dispatch(addon.Name);
        }

        /// <summary>
        /// Binds T as the ZoneInfoProvider named by the zone. A second call for the same zone would
        /// add another binding under that name.
        /// </summary>
        private void BindZone<T>(GameZone zone) where T : ZoneInfoProvider
        {
            injectionBinder.Bind<ZoneInfoProvider>().To<T>().ToName(zone);
        }
    }
}

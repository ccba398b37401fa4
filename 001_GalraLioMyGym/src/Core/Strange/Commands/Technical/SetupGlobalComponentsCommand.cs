using strange.extensions.command.impl;
using GalraLio.MyGym.Core.Analytics;
using GalraLio.MyGym.Core.Custom;
using GalraLio.MyGym.Core.Diagnostics;
using GalraLio.MyGym.Core.Network;
using GalraLio.MyGym.Core.Network.Friends;
using GalraLio.MyGym.Core.Sessions;
using GalraLio.MyGym.Core.Strange.Messengers;
using GalraLio.MyGym.Core.Strange.Signals;
using GalraLio.MyGym.Core.Social;
using GalraLio.MyGym.Core.Strange.Entities;
using GalraLio.MyGym.Core.Strange.Signals.Commands;
using GalraLio.MyGym.Logic.Core;
using GalraLio.MyGym.Logic.Estate.Factories;
using GalraLio.MyGym.Logic.Quests.Metric;
using GalraLio.MyGym.Logic.Room.Factories;
using GalraLio.MyGym.View.Input;
using GalraLio.MyGym.View.Sounds;
using GalraLio.MyGym.View.UI;
using UnityEngine.SceneManagement;
using LogicShopFacadeInAppPurchasesProcessor = GalraLio.MyGym.Logic.Shop.Facade.InAppPurchasesProcessor;
using UnityEngine;

namespace GalraLio.MyGym.Core.Strange.Commands.Technical
{
    /// <summary>
    /// Its injected members are only requested here, which forces them to be created before
    /// startup; Execute only switches the game state to Startup.
    /// </summary>
    public class SetupGlobalComponentsCommand : Command
    {
        [Inject]
        public Game Game { get; set; }

        [Inject]
        public ISocialManager SocialManager { get; set; }

        [Inject]
        public IFriendsManager FriendsManager { get; set; }

        [Inject]
        public ISplash Splash { get; set; }

        [Inject]
        public SwitchGameState SwitchGameState { get; set; }

        public override void Execute()
        {
            SwitchGameState.Dispatch(GameState.Startup);
        }
    }
}

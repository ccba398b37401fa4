/*
 * Command that starts the game's state flow by dispatching SwitchGameState with GameState.Startup.
 * Its injected Game, social manager, friends manager and splash are resolved when the command is
 * built, but Execute uses only the signal.
 */
using strange.extensions.command.impl;
using GalraLio.MyGym.Core.Analytics;
using GalraLio.MyGym.Core.Custom;
using GalraLio.MyGym.Core.Network;
using GalraLio.MyGym.Core.Network.Friends;
using GalraLio.MyGym.Core.Sessions;
using GalraLio.MyGym.Core.Strange.Signals;
using GalraLio.MyGym.Core.Social;
using GalraLio.MyGym.Core.Strange.Entities;
using GalraLio.MyGym.Logic.Core;
using GalraLio.MyGym.View.UI;
using UnityEngine.SceneManagement;
using LogicShopFacadeInAppPurchasesProcessor = GalraLio.MyGym.Logic.Shop.Facade.InAppPurchasesProcessor;
using UnityEngine;

namespace GalraLio.MyGym.Core.Strange.Commands.Technical
{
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
            // The state switch is dispatched, and its listeners run from that dispatch.
            SwitchGameState.Dispatch(GameState.Startup);
        }
    }
}

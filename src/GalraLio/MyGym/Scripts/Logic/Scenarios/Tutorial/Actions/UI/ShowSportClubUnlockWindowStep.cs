/*
 * Tutorial step that shows the sport club unlock message and finishes at once, without waiting for
 * the player.
 */
using HutongGames.PlayMaker;
using GalraLio.MyGym.Data;
using GalraLio.MyGym.Data.Room;
using GalraLio.MyGym.Logic.Rooms.Facade;
using GalraLio.MyGym.Logic.Rooms.Types;
using JetBrains.Annotations;
using GalraLio.MyGym.Presentation.Facades;
using UnityEngine;

namespace GalraLio.MyGym.Scripts.Logic.Scenarios.Tutorial.Actions.UI
{
	public class ShowSportClubUnlockWindowStep : TutorialStep
	{
        [Inject]
        public IRoomManager RoomManager { get; set; }

		public override void OnEnter()
		{
			base.OnEnter();
            
			string roomName = RoomManager.GetRoomNameOfType(RoomType.SportClub);
            
			var presenter = GameObject.FindObjectOfType<RoomsPresenterGame>();
			// The message key is built from the room name, so a name of X gives
			// unlockXAvailableMessage; the cost is the sport club's expand cost.
			presenter.ShowGymUnlockMessage(
				Loc.Get("unlockSportClubHeader"), 
                Loc.Get($"unlock{roomName}AvailableMessage"),
				RoomType.SportClub, 
				RoomManager.Get<SportClubRoom>().GetExpandCost());

			Finish();
		}
	}
}

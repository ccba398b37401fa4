using System.Linq;
using GalraLio.MyGym.Data;
using GalraLio.MyGym.Data.Room;
using GalraLio.MyGym.Logic.Rooms.Facade;
using GalraLio.MyGym.Presentation.Base;
using GalraLio.MyGym.Presentation.Providers;
using GalraLio.MyGym.View.CameraHelpers;
using GalraLio.MyGym.View.Rooms;
using UnityEngine;

namespace GalraLio.MyGym.Presentation.Facades
{
	/// <summary>
	/// The club's rooms in the scene (RoomView objects, named like the logic's rooms) and the
	/// room the view is in.
	/// </summary>
	public class RoomsPresenterBase : BasePresenter, IClubInteractionProvider, IEquipmentInteractionProvider
	{
		[SerializeField]
		protected string activeRoom;

		[Inject]
		public IRoomManager RoomManager { get; set; }

		public string activeRoomName => activeRoom;

		public RoomView[] Rooms => FindObjectsOfType<RoomView>();

		public IRoomView GetRoom(string roomName)
		{
			return Rooms.FirstOrDefault(room => room.name == roomName);
		}

		public RoomView GetRoomOfType(RoomType type)
		{
			return Rooms.FirstOrDefault(room => room.roomType == type);
		}

		/// <summary>
		/// The camera travels to the room; the room becomes active when it arrives.
		/// </summary>
		public void TransitionToRoomRequest(string roomName)
		{
			Debug.LogFormat("Transition to room {0}", roomName);
			CameraController.instance.Animate(new CameraMovement
			{
				Position = GetRoom(roomName).RoomObject.transform.position,
				OnComplete = arrived => { if (arrived) activeRoom = roomName; },
			}, true);
		}

		/// <summary>
		/// Static equipment stands in the fitness room.
		/// </summary>
		public Component GetEquipmentActor(int index)
		{
			var equipment = GetRoomOfType(RoomType.FitnessRoom).equipment;
			return index >= 0 && index < equipment.Length ? equipment[index] : null;
		}
	}

	public class RoomsPresenterGame : RoomsPresenterBase
	{
		/// <summary>
		/// Tells that a room can be unlocked and for what cost; continuing takes the player to the
		/// room, where the unlock goes on.
		/// </summary>
		public void ShowGymUnlockMessage(string header, string message, RoomType room, int cost)
		{
			gui.confirmWnd.QueueModalConfirmMessage(header, $"{message}\n{cost}",
				() => RoomManager.TryTransitTo(room), Loc.Get("idContinue"), null, null);
		}
	}
}

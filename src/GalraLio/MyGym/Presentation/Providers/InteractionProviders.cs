using GalraLio.MyGym.Logic.Storables;
using GalraLio.MyGym.View.Rooms;
using UnityEngine;

namespace GalraLio.MyGym.Presentation.Providers
{
	public interface IClubInteractionProvider
	{
		/// <summary>
		/// Name of the room the view is in.
		/// </summary>
		string activeRoomName { get; }

		IRoomView GetRoom(string roomName);

		/// <summary>
		/// Moves the view to the room; activeRoomName changes once it is there.
		/// </summary>
		void TransitionToRoomRequest(string roomName);
	}

	public interface IEquipmentInteractionProvider
	{
		/// <summary>
		/// The scene object of the static equipment with that index, or null.
		/// </summary>
		Component GetEquipmentActor(int index);
	}

	public interface IPlayerProfileInteractionProvider
	{
		IStorage storage { get; }

		void WarnStorageIsFull(bool showTutorial);
	}
}

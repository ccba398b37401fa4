using System;
using GalraLio.MyGym.Data.Room;

namespace GalraLio.MyGym.Logic.Rooms.Facade
{
	public interface IRoomManager
	{
		/// <summary>
		/// Raised with the room's type when one of its expansions completes.
		/// </summary>
		event Action<RoomType> OnRoomUnlockComplete;

		/// <summary>
		/// Null when the club has no room of that type.
		/// </summary>
		Room Get(RoomType type);

		T Get<T>() where T : Room;

		string GetRoomNameOfType(RoomType type);

		/// <summary>
		/// Completes a finished expansion of the room, then asks the view to show the room.
		/// False when the club has no such room.
		/// </summary>
		bool TryTransitTo(RoomType type);
	}
}

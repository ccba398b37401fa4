using System;
using System.Collections.Generic;
using GalraLio.MyGym.Data.Room;

namespace GalraLio.MyGym.Logic.Rooms.Types
{
	/// <summary>
	/// Types without a registration get a plain Room. Registering a type again replaces its
	/// factory.
	/// </summary>
	public class RoomFactory : IRoomFactory
	{
		private readonly Dictionary<RoomType, Func<IRoomSetupDataInfo, RoomData, Room>> factories =
			new Dictionary<RoomType, Func<IRoomSetupDataInfo, RoomData, Room>>
			{
				{ RoomType.SportClub, (info, data) => new SportClubRoom(info, data) },
			};

		public void Register(RoomType type, Func<IRoomSetupDataInfo, RoomData, Room> factory)
		{
			factories[type] = factory;
		}

		public Room Create(IRoomSetupDataInfo setupData, RoomData data)
		{
			Func<IRoomSetupDataInfo, RoomData, Room> factory;
			return factories.TryGetValue(setupData.RoomType, out factory) ? factory(setupData, data) : new Room(setupData, data);
		}
	}
}

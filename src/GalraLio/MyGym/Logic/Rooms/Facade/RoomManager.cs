using System;
using System.Collections.Generic;
using System.Linq;
using GalraLio.MyGym.Core.Strange.Entities;
using GalraLio.MyGym.Data.Room;
using GalraLio.MyGym.Logic.Core.Saves.Data.Components;
using GalraLio.MyGym.Logic.Rooms.Types;
using GalraLio.MyGym.Logic.Serialization;
using GalraLio.MyGym.Presentation.Base;
using Newtonsoft.Json;

namespace GalraLio.MyGym.Logic.Rooms.Facade
{
	[SaveComponent("RoomsData")]
	public class RoomsSaveModel : IComponentSave
	{
		[JsonProperty("rooms")] public List<RoomData> Rooms { get; set; } = new List<RoomData>();
	}

	/// <summary>
	/// Holds the club's rooms: one per entry of the gameplay settings, built by the room factory
	/// over its saved progress (new progress for rooms the save does not know).
	/// </summary>
	public class RoomManager : PersistentLogic<RoomsSaveModel>, IRoomManager
	{
		[Inject]
		public InspectorSettings<GameplaySetup> Settings { get; set; }

		[Inject]
		public IRoomFactory RoomFactory { get; set; }

		private readonly Dictionary<RoomType, Room> rooms = new Dictionary<RoomType, Room>();

		public event Action<RoomType> OnRoomUnlockComplete = type => { };

		/// <summary>
		/// Built on first use after each load, so add-ons have registered their room types by then.
		/// </summary>
		private Dictionary<RoomType, Room> Rooms
		{
			get
			{
				if (rooms.Count == 0)
				{
					foreach (var setup in Settings.Data.rooms)
					{
						var roomData = data.Rooms.FirstOrDefault(r => r.roomType == setup.roomType);
						if (roomData == null)
						{
							roomData = new RoomData { roomType = setup.roomType, expandLevel = setup.startExpandLevel };
							data.Rooms.Add(roomData);
						}

						rooms[setup.roomType] = RoomFactory.Create(setup, roomData);
					}
				}

				return rooms;
			}
		}

		protected override void OnDataChanged()
		{
			rooms.Clear();
		}

		public Room Get(RoomType type)
		{
			Room room;
			return Rooms.TryGetValue(type, out room) ? room : null;
		}

		public T Get<T>() where T : Room
		{
			return Rooms.Values.OfType<T>().FirstOrDefault();
		}

		public string GetRoomNameOfType(RoomType type)
		{
			return Get(type)?.Name;
		}

		public bool TryTransitTo(RoomType type)
		{
			var room = Get(type);
			if (room == null)
				return false;

			if (room.TryCompleteExpansion())
			{
				ScheduleSave(ScheduledSaveType.SaveSoon);
				OnRoomUnlockComplete(type);
			}

			UnityEngine.Object.FindObjectOfType<BasePresenter>().clubInteractionProvider.TransitionToRoomRequest(room.Name);
			return true;
		}
	}
}

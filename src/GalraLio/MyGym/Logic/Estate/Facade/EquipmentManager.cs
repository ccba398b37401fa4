/*
 * Keeps the gym's equipment, saved as a list under the "EquipmentData" component and indexed by id
 * whenever the data changes. Both finders work on one room's equipment sorted by ascending id. One
 * picks the first locked piece of a given estate type that the player's level allows. The other
 * gives a piece's position in that order.
 */
using System.Collections.Generic;
using System.Linq;
using GalraLio.MyGym.Data.Room;
using GalraLio.MyGym.Logic.Core.Saves.Data.Components;
using GalraLio.MyGym.Logic.PlayerProfile;
using Newtonsoft.Json;

namespace GalraLio.MyGym.Logic.Estate.Facade
{
	[SaveComponent("EquipmentData")]
	public class EquipmentSaveModel : IComponentSave
	{
		[JsonProperty("equipment")] public List<Equipment> Equipments { get; set; } = new List<Equipment>();
	}

	public class EquipmentManager : PersistentLogic<EquipmentSaveModel>, IEquipmentManager
	{
		[Inject]
		public IPlayerProfileManager PlayerProfile { get; set; }

		/// <summary>
		/// Empty until OnDataChanged first builds it from the save data.
		/// </summary>
		public Dictionary<int, Equipment> Equipments { get; private set; } = new Dictionary<int, Equipment>();

		protected override void OnDataChanged()
		{
			// ToDictionary throws ArgumentException if two saved pieces share an id.
			Equipments = data.Equipments.ToDictionary(equipment => equipment.id);
		}

		public int? FindAvailableLockedStaticEquipment(RoomType room, int estateTypeId)
		{
			// Returns null when no piece in the room qualifies; otherwise the qualifying piece
			// with the lowest id.
			return InRoom(room)
				.Where(e => e.estateTypeId == estateTypeId && e.state == EquipmentState.Locked && e.estateType.levelRequirement <= PlayerProfile.level)
				.Select(e => (int?)e.id)
				.FirstOrDefault();
		}

		public int FindStaticEquipmentInRoom(int equipmentId)
		{
			var equipment = Equipments[equipmentId];
			// Throws KeyNotFoundException for an unknown id. Example: if the room holds ids 3, 7
			// and 9, id 7 gives 1.
			return InRoom(equipment.roomType).IndexOf(equipment);
		}

		private List<Equipment> InRoom(RoomType room)
		{
			return Equipments.Values.Where(e => e.roomType == room).OrderBy(e => e.id).ToList();
		}
	}
}

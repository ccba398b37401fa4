using System.Collections.Generic;
using GalraLio.MyGym.Data.Room;

namespace GalraLio.MyGym.Logic.Estate.Facade
{
	public interface IEquipmentManager
	{
		/// <summary>
		/// The club's equipment by id.
		/// </summary>
		Dictionary<int, Equipment> Equipments { get; }

		/// <summary>
		/// Id of the first still locked equipment of that estate type in the room whose level
		/// requirement the player meets; null when there is none.
		/// </summary>
		int? FindAvailableLockedStaticEquipment(RoomType room, int estateTypeId);

		/// <summary>
		/// Place of the equipment among its room's equipment, ordered by id.
		/// </summary>
		int FindStaticEquipmentInRoom(int equipmentId);
	}
}

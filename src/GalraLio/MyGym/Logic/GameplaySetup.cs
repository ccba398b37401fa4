using System.Collections.Generic;
using GalraLio.MyGym.Logic.Rooms;
using UnityEngine;

namespace GalraLio.MyGym.Logic
{
	/// <summary>
	/// Tunables of the club's features, loaded through InspectorSettings from
	/// Resources/Settings/GameplaySetup.
	/// </summary>
	public class GameplaySetup : ScriptableObject
	{
		public List<RoomSetupData> rooms = new List<RoomSetupData>();

		/// <summary>Player level from which trainers can be hired.</summary>
		public int trainersLevel;

		/// <summary>How long a lane quest gathers progress, and the pause before the next one.</summary>
		public int laneQuestSeconds;
		public int laneQuestCooldownSeconds;

		/// <summary>Coins one buck stands for when a purchase is paid in bucks instead.</summary>
		public int coinsPerBuck;
	}
}

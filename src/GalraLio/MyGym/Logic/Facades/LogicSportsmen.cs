/*
 * Persists the sport club's members under the "SportsmenData" component. From the sport club room
 * and the player's level, it reports whether the feature can be used.
 */
using System.Collections.Generic;
using GalraLio.MyGym.Logic.Core.Saves.Data.Components;
using GalraLio.MyGym.Logic.Persons;
using GalraLio.MyGym.Logic.PlayerProfile;
using GalraLio.MyGym.Logic.Rooms.Facade;
using GalraLio.MyGym.Logic.Rooms.Types;
using Newtonsoft.Json;

namespace GalraLio.MyGym.Logic.Facades
{
	[SaveComponent("SportsmenData")]
	public class SportsmenSaveModel : IComponentSave
	{
		[JsonProperty("members")] public List<PersonSportsman> Members { get; set; } = new List<PersonSportsman>();
	}

	/// <summary>
	/// The sport club's members; the feature opens with the sport club room.
	/// </summary>
	public class LogicSportsmen : PersistentLogic<SportsmenSaveModel>
	{
		[Inject]
		public IRoomManager RoomManager { get; set; }

		[Inject]
		public IPlayerProfileManager PlayerProfile { get; set; }

		public List<PersonSportsman> members
		{
			// Returns the save model's own list, so adding or removing members changes the save
			// model directly.
			get { return data.Members; }
		}

		public CanUseFeatureResult CanUseMyFeature
		{
			// Asked anew on every read; nothing is cached, so a level-up shows at once.
			get { return RoomManager.Get<SportClubRoom>().GetFeatureState(PlayerProfile.level); }
		}
	}
}

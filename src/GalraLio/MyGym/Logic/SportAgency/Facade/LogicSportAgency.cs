using System;
using System.Collections.Generic;
using GalraLio.MyGym.Data;
using GalraLio.MyGym.Data.Room;
using GalraLio.MyGym.Logic.Core.Saves.Data.Components;
using GalraLio.MyGym.Logic.Facades;
using GalraLio.MyGym.Logic.PlayerProfile;
using GalraLio.MyGym.Logic.Rooms;
using GalraLio.MyGym.Logic.Rooms.Facade;
using GalraLio.MyGym.Logic.Scenarios.Tutorial;
using GalraLio.MyGym.Logic.Tutorial;
using Newtonsoft.Json;

namespace GalraLio.MyGym.Logic.SportAgency.Facade
{
	[SaveComponent("SportAgencyData")]
	public class SportAgencySaveModel : IComponentSave
	{
		[JsonProperty("sell")] public List<SellSlot> SlotsSell { get; set; } = new List<SellSlot>();
	}

	/// <summary>
	/// The agency that sells the club's sportsmen. It needs the sport club and the agency's start
	/// level from the balance data.
	/// </summary>
	public class LogicSportAgency : PersistentLogic<SportAgencySaveModel>
	{
		[Inject]
		public IPlayerProfileManager PlayerProfile { get; set; }

		[Inject]
		public LogicSportsmen Sportsmen { get; set; }

		[Inject]
		public LogicTutorial LogicTutorial { get; set; }

		[Inject]
		public IRoomManager RoomManager { get; set; }

		/// <summary>
		/// Raised with the sport club when one of its expansions completes.
		/// </summary>
		public event Action<Room> onRoomSizeUpdated = room => { };

		/// <summary>
		/// Set by the club view while the player rearranges the club.
		/// </summary>
		public bool isClubInEditMode { get; set; }

		public List<SellSlot> slotsSell
		{
			get { return data.SlotsSell; }
		}

		public bool isSportAgencyTutorialRunning
		{
			get { return LogicTutorial.IsTutorialRunning<SportAgencyTutorialSequence>(); }
		}

		public CanUseFeatureResult CanUseMyFeature
		{
			get
			{
				if (!Sportsmen.CanUseMyFeature.CanUse)
					return new CanUseFeatureResult(CanUseFeatureResult.ResultType.DependencyLocked);

				return CanUseFeatureResult.ForLevel(PlayerProfile.level, DataTables.instance.balanceData.Agency.startLevel);
			}
		}

		protected override void Start()
		{
			RoomManager.OnRoomUnlockComplete += type =>
			{
				if (type == RoomType.SportClub)
					onRoomSizeUpdated(RoomManager.Get(type));
			};
		}
	}
}

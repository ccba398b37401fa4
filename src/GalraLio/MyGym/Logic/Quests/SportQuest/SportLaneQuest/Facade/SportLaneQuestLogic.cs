/*
 * Saves the current sport lane quest under the "LaneQuestData" component and creates it lazily.
 * The first quest takes its duration and cooldown from the gameplay settings. After a load, the
 * saved quest is moved on by the offline time.
 */
using GalraLio.MyGym.Core.Strange.Entities;
using GalraLio.MyGym.Logic.Core.Saves.Data.Components;
using GalraLio.MyGym.Logic.Facades;
using GalraLio.MyGym.Logic.Serialization;
using Newtonsoft.Json;

namespace GalraLio.MyGym.Logic.Quests.SportQuest.SportLaneQuest.Facade
{
	[SaveComponent("LaneQuestData")]
	public class LaneQuestSaveModel : IComponentSave
	{
		[JsonProperty("current")] public LaneQuestLogic Current { get; set; }
	}

	public class SportLaneQuestLogic : PersistentLogic<LaneQuestSaveModel>
	{
		[Inject]
		public LogicSportsmen Sportsmen { get; set; }

		[Inject]
		public InspectorSettings<GameplaySetup> Settings { get; set; }

		/// <summary>
		/// Null until the sport club can be used; the first read after that starts the first quest.
		/// </summary>
		public LaneQuestLogic CurrentLaneQuest
		{
			get
			{
				// While no quest exists, every read asks the sport club again; once created, the
				// quest is kept and returned even if the feature becomes unusable.
				if (data.Current == null && Sportsmen.CanUseMyFeature.CanUse)
				{
					data.Current = new LaneQuestLogic(Settings.Data.laneQuestSeconds, Settings.Data.laneQuestCooldownSeconds);
					ScheduleSave(ScheduledSaveType.SaveSoon);
				}

				return data.Current;
			}
		}

		protected override void OnPostLoad(float offlineSeconds)
		{
			// Nothing happens when no quest has been saved yet.
			data.Current?.FastForward(offlineSeconds);
		}
	}
}

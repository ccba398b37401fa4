using System.Collections.Generic;
using GalraLio.MyGym.Logic.Core.Saves.Data.Components;
using Newtonsoft.Json;

namespace GalraLio.MyGym.Logic.Achievements.Facade
{
	public class AchievementTask
	{
		[JsonProperty("completed")] public bool completed;
		[JsonProperty("claimed")] public bool claimed;
	}

	[SaveComponent("RankAchievementsData")]
	public class RankAchievementsSaveModel : IComponentSave
	{
		[JsonProperty("tasks")] public List<AchievementTask> Tasks { get; set; } = new List<AchievementTask>();
	}

	/// <summary>
	/// The headquarters' rank tasks; a completed task waits until its reward is claimed.
	/// </summary>
	public class LogicRankAchievements : PersistentLogic<RankAchievementsSaveModel>
	{
		public List<AchievementTask> tasks
		{
			get { return data.Tasks; }
		}
	}
}

using System.Collections.Generic;
using GalraLio.MyGym.Core.Timer;
using GalraLio.MyGym.Data.Quests.DailyQuest;
using Newtonsoft.Json;

namespace GalraLio.MyGym.Logic.Quests.DailyQuest
{
	/// <summary>
	/// One of the day's quests. Timer counts down to the quest's refresh; RewardResource gives the
	/// resources it pays, by storable name.
	/// </summary>
	public class DailyQuest : Quest
	{
		[JsonProperty("type")] public DailyQuestType DailyQuestType { get; set; }
		[JsonProperty("timer")] public TimerFloat Timer { get; set; }
		[JsonProperty("reward")] public Dictionary<string, int> RewardResource { get; set; } = new Dictionary<string, int>();
	}
}

/*
 * Saves the daily quests, the juice bar clients' quests and the visitors' quests under the
 * "QuestsData" component. Its properties return the save model's own objects. After a load, only
 * the daily quests' timers are moved on by the offline seconds; juice and visitor quests are left
 * as saved.
 */
using GalraLio.MyGym.Logic.Core.Saves.Data.Components;
using Newtonsoft.Json;

namespace GalraLio.MyGym.Logic.Quests.Facade
{
	[SaveComponent("QuestsData")]
	public class QuestsSaveModel : IComponentSave
	{
		[JsonProperty("daily")] public QuestList<DailyQuest.DailyQuest> DailyQuests { get; set; } = new QuestList<DailyQuest.DailyQuest>();
		[JsonProperty("juice")] public QuestList<Quest> JuiceQuests { get; set; } = new QuestList<Quest>();
		[JsonProperty("visitor")] public VisitorQuests VisitorQuests { get; set; } = new VisitorQuests();
	}

	/// <summary>
	/// The player's daily quests and the quests of juice bar clients and gym visitors.
	/// </summary>
	public class LogicQuests : PersistentLogic<QuestsSaveModel>
	{
		public QuestList<DailyQuest.DailyQuest> DailyQuests
		{
			get { return data.DailyQuests; }
		}

		public QuestList<Quest> juiceQuests
		{
			get { return data.JuiceQuests; }
		}

		public VisitorQuests visitorQuests
		{
			get { return data.VisitorQuests; }
		}

		protected override void OnPostLoad(float offlineSeconds)
		{
			foreach (var quest in data.DailyQuests.Quests)
			{
				// A daily quest without a timer is skipped.
				quest.Timer?.FastForward(offlineSeconds);
			}
		}
	}
}

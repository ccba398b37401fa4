using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace GalraLio.MyGym.Logic.Quests
{
	/// <summary>
	/// A task given to (or for) one person; its reward can be claimed once it is completed.
	/// </summary>
	public class Quest
	{
		[JsonProperty("person")] public int PersonId { get; set; }
		[JsonProperty("completed")] public bool Completed { get; set; }
		[JsonProperty("claimed")] public bool Claimed { get; set; }
	}

	public class VisitorQuest : Quest
	{
		/// <summary>
		/// Whether finishing the quest turns the visitor into a sportsman rather than paying coins.
		/// </summary>
		[JsonProperty("sportsman")] public bool ShouldBecomeSportsman { get; set; }
	}

	public class QuestList<T> where T : Quest
	{
		[JsonProperty("quests")] public List<T> Quests { get; set; } = new List<T>();

		/// <summary>
		/// The quest of that person, or null.
		/// </summary>
		public T GetQuest(int personId)
		{
			return Quests.FirstOrDefault(quest => quest.PersonId == personId);
		}
	}

	public class VisitorQuests : QuestList<VisitorQuest>
	{
		public VisitorQuest GetVisitorQuest(int personId)
		{
			return GetQuest(personId);
		}
	}
}

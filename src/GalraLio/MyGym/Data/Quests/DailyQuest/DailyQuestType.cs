namespace GalraLio.MyGym.Data.Quests.DailyQuest
{
	public enum DailyQuestType
	{
		Visitors,
		Exercises,
		BackPack,
		Juices,
	}

	/// <summary>
	/// The data side of daily quests; QuestSeen&lt;DailyQuest, DailyQuestData&gt; is the signal of a
	/// daily quest being seen.
	/// </summary>
	public class DailyQuestData
	{
	}
}

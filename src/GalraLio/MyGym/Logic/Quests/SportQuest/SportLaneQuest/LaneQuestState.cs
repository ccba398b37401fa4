namespace GalraLio.MyGym.Logic.Quests.SportQuest.SportLaneQuest
{
	public enum LaneQuestState
	{
		/// <summary>The quest runs and sportsmen add progress to it.</summary>
		ProgressAccumulation,
		/// <summary>Pause before the next quest is offered.</summary>
		WaitForNewQuests,
	}
}

using GalraLio.MyGym.Core.Timer;
using Newtonsoft.Json;

namespace GalraLio.MyGym.Logic.Quests.SportQuest.SportLaneQuest
{
	/// <summary>
	/// The sport club's lane quest: a progress phase and a pause take turns, each as long as its
	/// timer. A phase whose timer has run out hands over to the other one when read.
	/// </summary>
	public class LaneQuestLogic
	{
		[JsonProperty("state")] private LaneQuestState state;
		[JsonProperty("timer")] private TimerFloat timer;
		[JsonProperty("progressSeconds")] private int progressSeconds;
		[JsonProperty("cooldownSeconds")] private int cooldownSeconds;

		public LaneQuestLogic(int progressSeconds, int cooldownSeconds)
		{
			this.progressSeconds = progressSeconds;
			this.cooldownSeconds = cooldownSeconds;
			state = LaneQuestState.ProgressAccumulation;
			timer = new TimerFloat(progressSeconds);
		}

		[JsonConstructor]
		private LaneQuestLogic()
		{
		}

		[JsonIgnore]
		public LaneQuestState State
		{
			get
			{
				Advance();
				return state;
			}
		}

		[JsonIgnore]
		public TimerFloat CurrentStateTimer
		{
			get
			{
				Advance();
				return timer;
			}
		}

		public void FastForward(float seconds)
		{
			timer.FastForward(seconds);
		}

		private void Advance()
		{
			if (timer.SecondsToFinish > 0)
				return;

			state = state == LaneQuestState.ProgressAccumulation ? LaneQuestState.WaitForNewQuests : LaneQuestState.ProgressAccumulation;
			timer = new TimerFloat(state == LaneQuestState.ProgressAccumulation ? progressSeconds : cooldownSeconds);
		}
	}
}

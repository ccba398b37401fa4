/*
 * Tutorial step that sends FinishEvent as soon as any daily quest is reported as seen. The quest
 * passed with the signal is ignored.
 */
using GalraLio.MyGym.Core.Strange.Signals;
using GalraLio.MyGym.Data.Quests.DailyQuest;
using GalraLio.MyGym.Logic.Quests.DailyQuest;
using GalraLio.MyGym.Logic.SportAgency.Facade;

namespace GalraLio.MyGym.Scripts.Logic.Scenarios.Tutorial.Actions
{
    public class WaitForDailyQuestSeenStep : WaitForSignalStep<QuestSeen<DailyQuest, DailyQuestData>, DailyQuest>
    {
        protected override void OnSignal(DailyQuest quest)
        {
            Fsm.Event(FinishEvent);
        }
    }
}

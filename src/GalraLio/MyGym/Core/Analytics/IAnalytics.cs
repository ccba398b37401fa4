/*
 * Analytics service: asynchronous setup, named game events with parameters, and tutorial start,
 * step and finish.
 */
namespace GalraLio.MyGym.Core.Analytics {
	using System.Threading.Tasks;

	public interface IAnalytics {
		Task InitAsync();
		void GameEvent(string name, params GameEventParam[] parameters);
		void TutorialStartEvent();
		void TutorialStepEvent(int step);
		void TutorialFinishEvent();
	}
}

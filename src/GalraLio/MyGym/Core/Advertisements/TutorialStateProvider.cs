/*
 * Reports whether any tutorial is running, and answers false while no LogicTutorial is assigned.
 */
using GalraLio.MyGym.Logic.Tutorial;

namespace GalraLio.MyGym.Core.Advertisements
{
	public class TutorialStateProvider : ITutorialStateProvider
	{
		public LogicTutorial LogicTutorial { get; set; }

		public bool IsAnyTutorialRunning
		{
			get { return this.LogicTutorial?.IsAnyTutorialRunning ?? false; }
		}
	}
}

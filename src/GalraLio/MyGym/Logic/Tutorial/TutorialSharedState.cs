namespace GalraLio.MyGym.Logic.Tutorial
{
	/// <summary>
	/// Flags that one tutorial raises for another during a session.
	/// </summary>
	public class TutorialSharedState
	{
		public bool LinaGymTutorialNeeded { get; set; }
	}
}

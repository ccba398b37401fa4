namespace GalraLio.MyGym.Logic.Common.SkipLogic
{
	/// <summary>
	/// A countdown in seconds: TimeLeft falls from TotalTime to zero.
	/// </summary>
	public interface ITimedProcess
	{
		float TimeLeft { get; }

		float TotalTime { get; }
	}
}

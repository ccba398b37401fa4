namespace GalraLio.MyGym.Logic.Common.SkipLogic
{
	public enum SkipMode
	{
		Enable,
		Disable,
	}

	/// <summary>
	/// A timed process the player may be allowed to skip.
	/// </summary>
	public interface ISkippable : ITimedProcess
	{
		SkipMode SkipMode { get; }
	}
}

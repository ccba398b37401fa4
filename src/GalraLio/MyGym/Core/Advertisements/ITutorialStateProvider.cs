/*
 * Lets ad code ask whether any tutorial is running right now.
 */
namespace GalraLio.MyGym.Core.Advertisements
{
	public interface ITutorialStateProvider
	{
		bool IsAnyTutorialRunning { get; }
	}
}

/*
 * Opens the store; GameContext binds the platform object to it.
 */
namespace GalraLio.MyGym.Core.PlatformSpecific
{
	public interface IStoreOpener
	{
		void OpenStore();
	}
}

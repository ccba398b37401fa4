/*
 * Supplies an ad network key; GameContext binds the platform object to it.
 */
namespace GalraLio.MyGym.Core.PlatformSpecific
{
	public interface IAppodealKeyProvider
	{
		string AppodealKey { get; }
	}
}

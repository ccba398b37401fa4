/*
 * Supplies a key and secret pair for an analytics service.
 */
namespace GalraLio.MyGym.Core.PlatformSpecific
{
	public interface IDevToDevKeysProvider
	{
		string DevToDevKey { get; }
		string DevToDevSecret { get; }
	}
}

/*
 * Supplies an ad service identifier as a string.
 */
namespace GalraLio.MyGym.Core.PlatformSpecific
{
	public interface IUnityAdsIdProvider
	{
		string UnityAdsId { get; }
	}
}

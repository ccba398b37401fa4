/*
 * Supplies a game key and secret for an analytics service.
 */
namespace GalraLio.MyGym.Core.PlatformSpecific
{
	public interface IGameAnalyticsKeysProvider
	{
		string GameAnalyticsGameKey { get; }
		string GameAnalyticsGameSecret { get; }
	}
}

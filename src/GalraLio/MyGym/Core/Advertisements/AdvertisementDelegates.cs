/*
 * Parameterless callbacks announcing ad availability and a watched rewarded video.
 */
namespace GalraLio.MyGym.Core.Advertisements
{
	public delegate void OnRewardedVideoAvailable();

	public delegate void OnInterstitialAvailable();

	public delegate void OnRewardedVideoWatched();
}

/*
 * Lists the social networks; GameContext binds the platform object to it.
 */
using System.Collections.Generic;
using GalraLio.MyGym.Core.Social.Networks;

namespace GalraLio.MyGym.Core.PlatformSpecific
{
	public interface ISocialNetworksProvider
	{
		List<SocialNetwork> Networks { get; }
	}
}

using GalraLio.MyGym.Core.Network.Friends;
using GalraLio.MyGym.Core.PlatformSpecific;

namespace GalraLio.MyGym.Core.Social
{
    /// <summary>
    /// Holds the platform's social networks; it also serves as the friends manager.
    /// </summary>
    public class SocialManager : ISocialManager, IFriendsManager
    {
        [Inject]
        public ISocialNetworksProvider NetworksProvider { get; set; }

        public void SignOutEveryWhere()
        {
            foreach (var network in NetworksProvider.Networks)
            {
                network.SignOut();
            }
        }
    }
}

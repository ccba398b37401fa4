using System.Collections.Generic;

namespace GalraLio.MyGym.Core.Social
{
    /// <summary>
    /// The player's account on one social network and the ids of the friends there.
    /// </summary>
    public class UserSocialInfo
    {
        public SocialNetworkType SocialNetwork { get; set; }
        public string Id { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public List<string> Friends { get; set; } = new List<string>();
    }
}

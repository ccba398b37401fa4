namespace GalraLio.MyGym.Core.Social.Networks
{
    /// <summary>
    /// A social network the game can sign in to; this build carries no network SDK, so nobody is
    /// ever signed in.
    /// </summary>
    public abstract class SocialNetwork
    {
        public abstract SocialNetworkType Type { get; }

        public void SignOut()
        {
            Debug.Log(string.Format("{0}: signed out", Type));
        }
    }

    public class FacebookNetwork : SocialNetwork
    {
        public override SocialNetworkType Type => SocialNetworkType.Facebook;
    }

    public class GooglePlayNetwork : SocialNetwork
    {
        public override SocialNetworkType Type => SocialNetworkType.GooglePlay;
    }
}

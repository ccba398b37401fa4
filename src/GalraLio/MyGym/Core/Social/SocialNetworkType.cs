namespace GalraLio.MyGym.Core.Social
{
    /// <summary>
    /// The names go into the server routes as they are.
    /// </summary>
    public enum SocialNetworkType
    {
        Facebook,
        GooglePlay,
    }

    public enum LinkSocialNetworkAction
    {
        /// <summary>Take the save linked to the social account.</summary>
        Restore,
        /// <summary>Keep the current save and link it to the social account.</summary>
        SaveCurrent,
    }
}

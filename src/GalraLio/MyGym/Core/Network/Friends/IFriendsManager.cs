namespace GalraLio.MyGym.Core.Network.Friends
{
    /// <summary>
    /// The friends of the signed-in player; SocialManager implements it.
    /// </summary>
    public interface IFriendsManager
    {
    }
}

namespace GalraLio.MyGym.Core.Network.Friends
{
    /// <summary>
    /// Another player, e.g. the owner of a gym the player visits.
    /// </summary>
    public class Player
    {
    }
}

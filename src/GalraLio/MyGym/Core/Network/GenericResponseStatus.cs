namespace GalraLio.MyGym.Core.Network
{
    /// <summary>
    /// Statuses of the ApiRequest calls. The first value stands for an unmapped code or no answer;
    /// the others are named after the HTTP codes they map from.
    /// </summary>
    public enum GenericResponseStatus
    {
        Error,
        OK,
        NotFound,
        Conflict,
    }

    public enum SendFriendsStatus
    {
        Error,
        OK,
        Conflict,
        AnotherIDUsed,
    }
}

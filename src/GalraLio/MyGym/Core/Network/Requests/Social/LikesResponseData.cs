namespace GalraLio.MyGym.Core.Network.Requests.Social
{
    /// <summary>
    /// Reply data for PostLikeRequest: the liked profile's like count after the like.
    /// </summary>
    public class LikesResponseData
    {
        public int Likes { get; set; }
    }
}

/*
 * Holds the POST request that likes the profile with the given id for the current client, with
 * LikesResponseData as the typed response.
 */
namespace GalraLio.MyGym.Core.Network.Requests.Social
{
    public class PostLikeRequest : ApiRequest<GenericResponseStatus, LikesResponseData>
    {
        private readonly string profileId;
        public override string Uri => string.Format("api/like/{0}/{1}", CurrentClientId, profileId);
        public override BestHTTP.HTTPMethods Method => BestHTTP.HTTPMethods.Post;

        public PostLikeRequest(string profileId)
        {
            this.profileId = profileId;
        }
    }
}

/*
 * Holds the request that makes the current client follow another user, sent as a POST whose path
 * carries the current client id and the followee id.
 */
namespace GalraLio.MyGym.Core.Network.Requests.Social
{
    public class FollowRequest : ApiRequest<GenericResponseStatus>
    {
        private readonly string followeeId;
        public override string Uri => string.Format("api/followers/follow/{0}/{1}", CurrentClientId, followeeId);
        public override BestHTTP.HTTPMethods Method => BestHTTP.HTTPMethods.Post;

        public FollowRequest(string followeeId)
        {
            this.followeeId = followeeId;
        }
    }
}

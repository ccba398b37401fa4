/*
 * Holds the request that makes the current client unfollow another user, sent as a POST whose path
 * carries the client id and the followee id.
 */
namespace GalraLio.MyGym.Core.Network.Requests.Social
{
    public class UnfollowRequest : ApiRequest<GenericResponseStatus>
    {
        private readonly string followeeId;
        public override string Uri => string.Format("api/followers/unfollow/{0}/{1}", CurrentClientId, followeeId);
        public override BestHTTP.HTTPMethods Method => BestHTTP.HTTPMethods.Post;

        public UnfollowRequest(string followeeId)
        {
            this.followeeId = followeeId;
        }
    }
}

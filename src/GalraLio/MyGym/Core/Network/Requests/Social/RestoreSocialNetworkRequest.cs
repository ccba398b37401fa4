/*
 * Holds the POST request that restores the current client from a social network account. The
 * network's enum name and the account id go into the path.
 */
using GalraLio.MyGym.Core.Social;

namespace GalraLio.MyGym.Core.Network.Requests.Social
{
    public class RestoreSocialNetworkRequest : ApiRequest<GenericResponseStatus>
    {
        private readonly SocialNetworkType network;
        private readonly string networkId;

        public override string Uri => $"/api/social/restore/{CurrentClientId}/{network}/{networkId}";
        public override BestHTTP.HTTPMethods Method => BestHTTP.HTTPMethods.Post;

        public RestoreSocialNetworkRequest(SocialNetworkType network, string networkId)
        {
            this.network = network;
            this.networkId = networkId;
        }
    }
}

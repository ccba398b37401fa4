/*
 * Holds the POST request that relinks the current client to a social network account. The
 * network's enum name and the account id are the last two path segments.
 */
using GalraLio.MyGym.Core.Network;
using GalraLio.MyGym.Core.Social;


namespace GalraLio.MyGym.Core.Network.Requests.Social
{
    public class RelinkSocialNetworkRequest : ApiRequest<GenericResponseStatus>
    {
        private readonly SocialNetworkType network;
        private readonly string networkId;
        public override string Uri => $"/api/social/relink/{CurrentClientId}/{network}/{networkId}";
        public override BestHTTP.HTTPMethods Method => BestHTTP.HTTPMethods.Post;

        public RelinkSocialNetworkRequest(SocialNetworkType network, string networkId)
        {
            this.network = network;
            this.networkId = networkId;
        }
    }
}

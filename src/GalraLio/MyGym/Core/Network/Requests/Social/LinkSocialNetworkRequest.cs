/*
 * Holds the POST request that links the current client to an account on a social network, with the
 * body type it sends. The network and its account id go into the path. Only the display name
 * travels in the body, wrapped in LinkAccountRequest.
 */
using GalraLio.MyGym.Core.Network;
using GalraLio.MyGym.Core.Social;

namespace GalraLio.MyGym.Core.Network.Requests.Social
{
    public class LinkSocialNetworkRequest : ApiRequest<GenericResponseStatus>
    {
        private readonly SocialNetworkType network;
        private readonly string networkId;
        private readonly string name;
        public override string Uri => $"/api/social/link/{CurrentClientId}/{network}/{networkId}";
        public override BestHTTP.HTTPMethods Method => BestHTTP.HTTPMethods.Post;

        public LinkSocialNetworkRequest(SocialNetworkType network, string networkId, string name)
        {
            this.network = network;
            this.networkId = networkId;
            this.name = name;
        }

        /// <summary>
        /// Builds a fresh body object on each call, holding only the name.
        /// </summary>
        protected override object GetRequestData()
        {
            return new LinkAccountRequest {
                Name = name
            };
        }
    }
    public class LinkAccountRequest
    {
        public string Name { get; set; }
    }
}

/*
 * Holds the POST request that resolves a link choice for a social network. It turns the action
 * enum and the network into path segments.
 */
using GalraLio.MyGym.Core.Social;

namespace GalraLio.MyGym.Core.Network.Requests.Social
{
    public class PostLinkRequest : ApiRequest<GenericResponseStatus>
    {
        private readonly string action;
        private readonly string network;
        public override string Uri => string.Format("api/link/{0}/{1}/{2}", CurrentClientId, action, network);
        public override BestHTTP.HTTPMethods Method => BestHTTP.HTTPMethods.Post;

        public PostLinkRequest(LinkSocialNetworkAction action, SocialNetworkType socialNetwork)
        {
            // Only Restore maps to "restore". Every other action value is sent as "save_current".
            this.action = action == LinkSocialNetworkAction.Restore ? "restore" : "save_current";
            network = socialNetwork.ToString();
        }
    }
}

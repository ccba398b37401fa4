/*
 * Holds the GET request that asks for the current client's social status on one network, and the
 * shape of its response. The path combines the client id, the enum name of the network and the
 * network-side id. One query parameter chooses how detailed the answer is.
 */
using System.Collections.Generic;
using GalraLio.MyGym.Core.Social;

namespace GalraLio.MyGym.Core.Network.Requests.Social
{
    public class GetSocialStatusRequest : ApiRequest<GenericResponseStatus, GetSocialStatusResponseData>
    {
        private readonly SocialNetworkType network;
        private readonly string networkId;
        private readonly bool detailedResponse;
        public override string Uri => $"/api/social/{CurrentClientId}/{network}/{networkId}";
        public override BestHTTP.HTTPMethods Method => BestHTTP.HTTPMethods.Get;

        public GetSocialStatusRequest(SocialNetworkType network, string networkId, bool detailedResponse)
        {
            this.network = network;
            this.networkId = networkId;
            this.detailedResponse = detailedResponse;
        }

        /// <summary>
        /// bool.ToString yields "True" or "False", so the parameter is sent with a leading capital
        /// letter.
        /// </summary>
        protected override IDictionary<string, string> GetParameters() => new Dictionary<string, string>()
        {
            ["detailed"] = detailedResponse.ToString()
        };
    }

    public class GetSocialStatusResponseData
    {
        public bool IsLinked { get; set; }

        public string Id { get; set; }

        public string RawSave { get; set; }
    }
}

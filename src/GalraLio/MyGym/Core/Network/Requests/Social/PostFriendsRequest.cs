/*
 * Holds the POST request that uploads the current client's friend ids, with the body type it
 * sends. The path names only the client. The network goes into the body as the enum's name string.
 */
using System.Collections.Generic;
using GalraLio.MyGym.Core.Social;
using GalraLio.MyGym.Core.Network;

namespace GalraLio.MyGym.Core.Network.Requests.Social
{
    public class PostFriendsRequest : ApiRequest<GenericResponseStatus>
    {
        List<string> friends;
        SocialNetworkType network;
        public override string Uri => $"/api/friends/{CurrentClientId}";
        public override BestHTTP.HTTPMethods Method => BestHTTP.HTTPMethods.Post;

        protected override object GetRequestData()
        {
            // The list is passed by reference, so changes the caller makes to it before the body
            // is serialized show up in the request.
            return new PostFriendsRequestData { FriendIds = friends, Network = network.ToString() };
        }

        public PostFriendsRequest(List<string> friends, SocialNetworkType network)
        {
            this.friends = friends;
            this.network = network;
        }
    }

    public class PostFriendsRequestData
    {
        public List<string> FriendIds { get; set; }

        public string Network { get; set; }
    }
}

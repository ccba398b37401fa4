/*
 * Holds the POST request that sends a user's social profile and friend ids for one network, and
 * the body type it uses. The constructor copies the values out of UserSocialInfo. GetRequestData
 * replaces a null email or friend array with empty values. The overridden status table turns
 * specific HTTP codes into SendFriendsStatus results.
 */
using GalraLio.MyGym.Core.Social;
using System.Collections.Generic;
using System.Net;

namespace GalraLio.MyGym.Core.Network.Requests.Social
{
    public class SendFriendsRequest : ApiRequest<SendFriendsStatus, PostFriendsResponseData>
    {
        private readonly string socialNetworkName;
        private readonly string socialNetworkId;
        private readonly string name;
        private readonly string email;
        private readonly string[] friendsIDs;

        public override string Uri => $"/api/friends/{CurrentClientId}/{socialNetworkName}";

        /// <summary>
        /// Created is listed here as an acceptable code, and AddStatusHandlings maps that same code
        /// to a result.
        /// </summary>
        protected override HttpStatusCode[] AcceptableCodes => new[] { HttpStatusCode.Created };

        public override BestHTTP.HTTPMethods Method => BestHTTP.HTTPMethods.Post;
        /// <summary>
        /// A null email becomes "" and a null friends array becomes an empty array, so both fields
        /// are always present in the body.
        /// </summary>
        protected override object GetRequestData() => new FriendsApiPostRequestData(socialNetworkId, name, email ?? string.Empty, friendsIDs ?? new string[0]);

        protected override void AddStatusHandlings(IDictionary<HttpStatusCode, SendFriendsStatus> statusHandlings)
        {
            // The base entries are added first, so the three assignments below replace any base
            // mapping for the same codes.
            base.AddStatusHandlings(statusHandlings);
            // A 201 Created reply is reported as Conflict, not as a plain success.
            statusHandlings[HttpStatusCode.Created] = SendFriendsStatus.Conflict;
            // 403 and 404 both collapse to AnotherIDUsed, so callers cannot tell these two codes
            // apart.
            statusHandlings[HttpStatusCode.Forbidden] = SendFriendsStatus.AnotherIDUsed;
            statusHandlings[HttpStatusCode.NotFound] = SendFriendsStatus.AnotherIDUsed;
        }
        
        public SendFriendsRequest(UserSocialInfo info)
        {
            socialNetworkName = info.SocialNetwork.ToString();
            socialNetworkId = info.Id;
            name = info.Name;
            email = info.Email;
            // The friend ids are copied into an array at construction, so later edits to
            // info.Friends do not change the request.
            friendsIDs = info.Friends.ToArray();
        }
    }

    /// <summary>
    /// Body payload with lowercase public fields. The constructor fills every field from its
    /// arguments.
    /// </summary>
    public class FriendsApiPostRequestData
    {
        public string id;
        public string name;
        public string email;
        public string[] friends;

        public FriendsApiPostRequestData(string id, string name, string email, string[] friends)
        {
            this.id = id;
            this.name = name;
            this.friends = friends;
            this.email = email;
        }
    }
}

/*
 * Response shape that maps the JSON key "conflicted_profile" to ConflictedSave.
 */
using Newtonsoft.Json;

namespace GalraLio.MyGym.Core.Network.Requests.Social
{
    public class PostFriendsResponseData
    {
        [JsonProperty("conflicted_profile")]
        public string ConflictedSave { get; set; }
    }
}

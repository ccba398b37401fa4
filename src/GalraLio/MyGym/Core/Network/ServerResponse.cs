using Newtonsoft.Json;

namespace GalraLio.MyGym.Core.Network
{
    /// <summary>
    /// The server answers every IServerApi call with {"status", "isNewestApi", "result"}.
    /// GenericStatus is what the client saw of the call itself; Status is the server's word.
    /// </summary>
    public class ServerResponse<T>
    {
        [JsonIgnore]
        public GenericNetworkStatus GenericStatus { get; set; }

        public GenericNetworkStatus Status { get; set; }

        public bool IsNewestApi { get; set; }

        public T Result { get; set; }

        [JsonIgnore]
        public bool IsOk => GenericStatus == GenericNetworkStatus.OK && Status == GenericNetworkStatus.OK;
    }

    public class BootResult
    {
        public string maintenanceMessage;
    }

    public class CidResult
    {
        public string cid;
    }

    public class SaveResult
    {
        public byte[] data;
    }
}

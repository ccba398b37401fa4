using System.Threading.Tasks;

namespace GalraLio.MyGym.Core.Network
{
    public interface IServerApi
    {
        Task<ServerResponse<BootResult>> BootAsync(float connectionTimeout, float timeout);

        /// <summary>
        /// Looks up the client id of a profile id; needs the admin key.
        /// </summary>
        Task<ServerResponse<CidResult>> GetCidAsync(string profileId, string adminKey);

        /// <summary>
        /// Deletes the current client's account and its saves on the server.
        /// </summary>
        Task<bool> DeleteAccount();

        Task<bool> UploadSaveAsync(string clientId, byte[] data);

        /// <summary>
        /// Null when the server has no save for the client or could not be reached.
        /// </summary>
        Task<byte[]> DownloadSaveAsync(string clientId);
    }
}

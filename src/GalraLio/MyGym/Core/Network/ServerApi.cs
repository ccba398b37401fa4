/*
 * Wraps the game server's HTTP routes. Each public method builds a route and goes through
 * CallAsync, which checks settings and reachability before sending. CallAsync turns every failure
 * into a ServerResponse whose GenericStatus says which stage failed, so callers never get a null
 * response. The bool and byte-array methods reduce that response to IsOk or to the payload.
 */
using System;
using System.Threading.Tasks;
using BestHTTP;
using GalraLio.MyGym.Logic.Core.Saves;
using Newtonsoft.Json;
using UnityEngine;

namespace GalraLio.MyGym.Core.Network
{
    /// <summary>
    /// Talks to the game server at the address of the network settings.
    /// </summary>
    public class ServerApi : IServerApi
    {
        [Inject]
        public NetworkSettings NetworkSettings { get; set; }

        [Inject]
        public LocallySavedData LocallySavedData { get; set; }

        public Task<ServerResponse<BootResult>> BootAsync(float connectionTimeout, float timeout)
        {
            // The version is escaped because it goes into the query string.
            return CallAsync<BootResult>(HTTPMethods.Get, $"api/boot?version={Uri.EscapeDataString(Application.version)}", null, connectionTimeout, timeout);
        }

        public Task<ServerResponse<CidResult>> GetCidAsync(string profileId, string adminKey)
        {
            // A build without the admin key sends an empty one, and the server refuses it.
            return CallAsync<CidResult>(HTTPMethods.Get, $"api/admin/cid/{Uri.EscapeDataString(profileId)}?key={Uri.EscapeDataString(adminKey ?? string.Empty)}", null);
        }

        public async Task<bool> DeleteAccount()
        {
            // The route uses LocallySavedData.ClientId as it stands, without escaping.
            return (await CallAsync<object>(HTTPMethods.Post, $"api/account/delete/{LocallySavedData.ClientId}", null)).IsOk;
        }

        public async Task<bool> UploadSaveAsync(string clientId, byte[] data)
        {
            return (await CallAsync<object>(HTTPMethods.Post, $"api/save/{clientId}", new SaveResult { data = data })).IsOk;
        }

        public async Task<byte[]> DownloadSaveAsync(string clientId)
        {
            var response = await CallAsync<SaveResult>(HTTPMethods.Get, $"api/save/{clientId}", null);
            // Returns null both when the call fails and when a successful answer carries no
            // Result.
            return response.IsOk ? response.Result?.data : null;
        }

        /// <summary>
        /// Both timeouts default to 0 and are passed to HttpSender as they are. Only BootAsync
        /// supplies real values.
        /// </summary>
        private async Task<ServerResponse<T>> CallAsync<T>(HTTPMethods method, string route, object body, float connectionTimeout = 0, float timeout = 0)
        {
            var failed = new ServerResponse<T>();
            var serverUrl = NetworkSettings.Data?.serverUrl;
            if (string.IsNullOrEmpty(serverUrl))
            {
                failed.GenericStatus = GenericNetworkStatus.NotInitialized;
                return failed;
            }
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                failed.GenericStatus = GenericNetworkStatus.NetworkUnavailable;
                return failed;
            }

            // Uri resolves the route relative to the base address. If the base path ends in a
            // segment without a trailing slash, that segment is replaced by the route. A null
            // response from the sender is reported as ConnectionFailed.
            var response = await HttpSender.SendAsync(new Uri(new Uri(serverUrl), route), method, body, connectionTimeout, timeout);
            if (response == null)
            {
                failed.GenericStatus = GenericNetworkStatus.ConnectionFailed;
                return failed;
            }
            // Any status from 400 to 499 counts as a bad request; other statuses that are not 200
            // fall through to InvalidResponse.
            if (response.StatusCode >= 400 && response.StatusCode < 500)
            {
                failed.GenericStatus = GenericNetworkStatus.InvalidRequest;
                return failed;
            }

            ServerResponse<T> answer = null;
            try
            {
                // Only 200 is parsed; other success codes leave answer null.
                if (response.StatusCode == 200)
                    answer = JsonConvert.DeserializeObject<ServerResponse<T>>(response.DataAsText);
            }
            catch (JsonException e)
            {
                Debug.LogWarning($"Unreadable answer on {route}: {e.Message}");
            }
            if (answer == null)
            {
                failed.GenericStatus = GenericNetworkStatus.InvalidResponse;
                return failed;
            }
            // Overwrites whatever status the body carried, so every parsed answer reports OK.
            answer.GenericStatus = GenericNetworkStatus.OK;
            return answer;
        }
    }
}

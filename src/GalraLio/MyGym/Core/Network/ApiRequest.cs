using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using BestHTTP;
using GalraLio.MyGym.Logic.Core.Saves;
using Newtonsoft.Json;

namespace GalraLio.MyGym.Core.Network
{
    /// <summary>
    /// One call to the game server whose HTTP code becomes a TStatus. Inject the request before
    /// SendAsync. The first TStatus value stands for a code the map lacks and for no answer.
    /// </summary>
    public abstract class ApiRequest<TStatus> where TStatus : struct, Enum
    {
        [Inject]
        public NetworkSettings NetworkSettings { get; set; }

        [Inject]
        public LocallySavedData LocallySavedData { get; set; }

        /// <summary>
        /// Route relative to the server address, with or without a leading slash.
        /// </summary>
        public abstract string Uri { get; }
        public abstract HTTPMethods Method { get; }

        protected string CurrentClientId => LocallySavedData.ClientId;

        /// <summary>
        /// Codes whose body carries the request's data.
        /// </summary>
        protected virtual HttpStatusCode[] AcceptableCodes => new[] { HttpStatusCode.OK };

        /// <summary>
        /// Query parameters; null sends none.
        /// </summary>
        protected virtual IDictionary<string, string> GetParameters() => null;

        /// <summary>
        /// Sent as the JSON body; null sends no body.
        /// </summary>
        protected virtual object GetRequestData() => null;

        /// <summary>
        /// Maps each HTTP code to the status value of the same name (OK, NotFound ...).
        /// </summary>
        protected virtual void AddStatusHandlings(IDictionary<HttpStatusCode, TStatus> statusHandlings)
        {
            foreach (HttpStatusCode code in Enum.GetValues(typeof(HttpStatusCode)))
            {
                if (Enum.TryParse(code.ToString(), out TStatus status))
                    statusHandlings[code] = status;
            }
        }

        public async Task<TStatus> SendAsync()
        {
            var route = Uri;
            var parameters = GetParameters();
            if (parameters != null)
                route += "?" + string.Join("&", parameters.Select(p => $"{System.Uri.EscapeDataString(p.Key)}={System.Uri.EscapeDataString(p.Value)}"));

            var response = await HttpSender.SendAsync(new System.Uri(new System.Uri(NetworkSettings.Data.serverUrl), route), Method, GetRequestData());
            if (response == null)
                return default;

            var code = (HttpStatusCode)response.StatusCode;
            if (AcceptableCodes.Contains(code))
                ReadData(response.DataAsText);

            var statusHandlings = new Dictionary<HttpStatusCode, TStatus>();
            AddStatusHandlings(statusHandlings);
            return statusHandlings.TryGetValue(code, out var result) ? result : default;
        }

        protected virtual void ReadData(string json)
        {
        }
    }

    /// <summary>
    /// Also reads TData from the body of an acceptable answer.
    /// </summary>
    public abstract class ApiRequest<TStatus, TData> : ApiRequest<TStatus> where TStatus : struct, Enum
    {
        public TData Data { get; private set; }

        protected override void ReadData(string json)
        {
            Data = JsonConvert.DeserializeObject<TData>(json);
        }
    }
}

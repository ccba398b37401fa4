/*
 * Wraps a callback-based BestHTTP request in a task: the request's completion callback resolves a
 * TaskCompletionSource, so callers such as ApiRequest can await the response.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using BestHTTP;
using Newtonsoft.Json;

namespace GalraLio.MyGym.Core.Network
{
    internal static class HttpSender
    {
        /// <summary>
        /// Sends body as JSON; the task gives null when no answer arrived. A zero timeout keeps
        /// the library's default.
        /// </summary>
        public static Task<HTTPResponse> SendAsync(Uri uri, HTTPMethods method, object body, float connectionTimeout = 0, float timeout = 0)
        {
            var answer = new TaskCompletionSource<HTTPResponse>();
            // TrySetResult rather than SetResult, so a second callback for the same request cannot
            // throw.
            var request = new HTTPRequest(uri, method, (req, response) => answer.TrySetResult(response));
            // Timeouts are in seconds, so 10 becomes a 10-second connect timeout, while 0 or less
            // leaves the request's own value.
            if (connectionTimeout > 0) request.ConnectTimeout = TimeSpan.FromSeconds(connectionTimeout);
            if (timeout > 0) request.Timeout = TimeSpan.FromSeconds(timeout);
            if (body != null)
            {
                request.AddHeader("Content-Type", "application/json");
                // The JSON text's UTF-8 bytes become the raw body, matching the Content-Type
                // header above.
                request.RawData = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(body));
            }
            request.Send();
            return answer.Task;
        }
    }
}

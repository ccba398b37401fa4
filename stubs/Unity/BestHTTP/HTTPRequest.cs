// Stand-in for the BestHTTP client: HTTPMethods, HTTPRequest and HTTPResponse. Requests really go out
// through System.Net.Http: new HTTPRequest(uri, method, callback), optional AddHeader/RawData/
// ConnectTimeout/Timeout, then Send(). The callback runs on the engine loop's thread (next frame
// after the answer came) with the request and the response (null when no answer came: connection
// failed or timed out).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace BestHTTP
{
	public enum HTTPMethods { Get, Post }

	public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

	public class HTTPResponse
	{
		public int StatusCode { get; internal set; }
		public byte[] Data { get; internal set; }
		public string DataAsText => Data == null ? null : System.Text.Encoding.UTF8.GetString(Data);
	}

	public class HTTPRequest
	{
		readonly Uri uri;
		readonly HTTPMethods method;
		readonly OnRequestFinishedDelegate callback;
		readonly List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();

		public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback)
		{
			this.uri = uri;
			method = methodType;
			this.callback = callback;
		}

		/// <summary>The body, sent as is (set a Content-Type header with it).</summary>
		public byte[] RawData { get; set; }
		public TimeSpan ConnectTimeout { get; set; } = TimeSpan.FromSeconds(20);
		/// <summary>Time allowed for the whole request, connection included.</summary>
		public TimeSpan Timeout { get; set; } = TimeSpan.FromSeconds(60);

		public void AddHeader(string name, string value) => headers.Add(new KeyValuePair<string, string>(name, value));

		public HTTPRequest Send()
		{
			Task.Run(Run);
			return this;
		}

		async Task Run()
		{
			using var timeout = new CancellationTokenSource(Timeout);
			using var client = new HttpClient(new SocketsHttpHandler { ConnectTimeout = ConnectTimeout }) { Timeout = System.Threading.Timeout.InfiniteTimeSpan };
			using var message = new HttpRequestMessage(method == HTTPMethods.Post ? HttpMethod.Post : HttpMethod.Get, uri);
			if (RawData != null) message.Content = new ByteArrayContent(RawData);
			foreach (var header in headers)
				if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value))
					message.Content?.Headers.TryAddWithoutValidation(header.Key, header.Value);
			HTTPResponse response = null;
			try
			{
				using var answer = await client.SendAsync(message, timeout.Token);
				response = new HTTPResponse
				{
					StatusCode = (int)answer.StatusCode,
					Data = await answer.Content.ReadAsByteArrayAsync(timeout.Token),
				};
			}
			catch (Exception)
			{
				// No answer (connection failed or timed out): the callback gets no response.
			}
			PlayerLoop.context.Post(_ => callback?.Invoke(this, response), null);
		}
	}
}

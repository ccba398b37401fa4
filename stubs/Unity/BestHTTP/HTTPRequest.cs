// Stand-in for the BestHTTP client: HTTPMethods, HTTPRequest and HTTPResponse. Requests really go out
// through System.Net.Http: new HTTPRequest(uri, method, callback), optional AddHeader/RawData/
// ConnectTimeout/Timeout, then Send(). The callback runs on the engine loop's thread (next frame
// after the answer came) with the request (State, Exception) and the response (null when no answer
// came: connection failed or timed out).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace BestHTTP
{
	public enum HTTPMethods { Get, Post }

	public enum HTTPRequestStates { Initial, Processing, Finished, Error, ConnectionTimedOut, TimedOut }

	public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

	public class HTTPResponse
	{
		public int StatusCode { get; internal set; }
		public string Message { get; internal set; }
		public byte[] Data { get; internal set; }
		public string DataAsText => Data == null ? null : System.Text.Encoding.UTF8.GetString(Data);
	}

	public class HTTPRequest
	{
		readonly OnRequestFinishedDelegate callback;
		readonly List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();

		public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback)
		{
			Uri = uri;
			MethodType = methodType;
			this.callback = callback;
		}

		public Uri Uri { get; }
		public HTTPMethods MethodType { get; }
		/// <summary>The body, sent as is (set a Content-Type header with it).</summary>
		public byte[] RawData { get; set; }
		public TimeSpan ConnectTimeout { get; set; } = TimeSpan.FromSeconds(20);
		/// <summary>Time allowed for the whole request, connection included.</summary>
		public TimeSpan Timeout { get; set; } = TimeSpan.FromSeconds(60);
		public HTTPRequestStates State { get; private set; } = HTTPRequestStates.Initial;
		public Exception Exception { get; private set; }
		public HTTPResponse Response { get; private set; }

		public void AddHeader(string name, string value) => headers.Add(new KeyValuePair<string, string>(name, value));

		public HTTPRequest Send()
		{
			State = HTTPRequestStates.Processing;
			Task.Run(Run);
			return this;
		}

		async Task Run()
		{
			using var timeout = new CancellationTokenSource(Timeout);
			using var client = new HttpClient(new SocketsHttpHandler { ConnectTimeout = ConnectTimeout }) { Timeout = System.Threading.Timeout.InfiniteTimeSpan };
			using var message = new HttpRequestMessage(MethodType == HTTPMethods.Post ? HttpMethod.Post : HttpMethod.Get, Uri);
			if (RawData != null) message.Content = new ByteArrayContent(RawData);
			foreach (var header in headers)
				if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value))
					message.Content?.Headers.TryAddWithoutValidation(header.Key, header.Value);
			try
			{
				using var answer = await client.SendAsync(message, timeout.Token);
				Response = new HTTPResponse
				{
					StatusCode = (int)answer.StatusCode,
					Message = answer.ReasonPhrase,
					Data = await answer.Content.ReadAsByteArrayAsync(timeout.Token),
				};
				State = HTTPRequestStates.Finished;
			}
			catch (Exception e)
			{
				Exception = e;
				State = timeout.IsCancellationRequested ? HTTPRequestStates.TimedOut
					: e is OperationCanceledException || e.InnerException is TimeoutException ? HTTPRequestStates.ConnectionTimedOut
					: HTTPRequestStates.Error;
			}
			PlayerLoop.context.Post(_ => callback?.Invoke(this, Response), null);
		}
	}
}

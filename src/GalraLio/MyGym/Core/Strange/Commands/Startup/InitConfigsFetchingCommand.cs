/*
 * Loads configuration through the local fetcher and waits for it. It then passes all local
 * key/value pairs to the remote fetcher as defaults before starting the remote fetch, so remote
 * results start from the local values.
 */
using strange.extensions.command.impl;
using GalraLio.MyGym.Data;
using UnityEngine;

namespace GalraLio.MyGym.Core.Strange.Commands.Startup
{
	public class InitConfigsFetchingCommand : Command
	{
		[Inject(RemoteConfiguration.FetcherOrigin.Local)]
		public IConfigFetcher LocalFetcher { get; set; }

		[Inject(RemoteConfiguration.FetcherOrigin.Remote)]
		public IConfigFetcher RemoteFetcher { get; set; }

		public override void Execute()
		{			
			Debug.Log(string.Format("Executing {0}", nameof(InitConfigsFetchingCommand)));

			LocalFetcher.StartFetching();
			LocalFetcher.Wait();
			RemoteFetcher.SetDefault(LocalFetcher.GetAllConfigPairs());
			RemoteFetcher.StartFetching();
		}
	}
}

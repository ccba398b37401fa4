using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace GalraLio.MyGym.Data
{
	public interface IConfigFetcher
	{
		void StartFetching();

		/// <summary>
		/// Blocks until the fetch started by StartFetching is done.
		/// </summary>
		void Wait();

		IDictionary<string, string> GetAllConfigPairs();

		/// <summary>
		/// Values kept for every key the fetch does not deliver.
		/// </summary>
		void SetDefault(IDictionary<string, string> defaults);
	}

	/// <summary>
	/// Keeps the fetched pairs over the defaults and hands them to RemoteConfiguration when the
	/// fetch completes.
	/// </summary>
	public abstract class ConfigFetcher : IConfigFetcher
	{
		[Inject]
		public RemoteConfiguration Configuration { get; set; }

		private readonly Dictionary<string, string> pairs = new Dictionary<string, string>();
		private Task<Dictionary<string, string>> fetching;
		private bool completed;

		public void StartFetching()
		{
			completed = false;
			fetching = Fetch();
			if (fetching.IsCompleted)
			{
				Complete();
			}
		}

		public void Wait()
		{
			if (fetching != null && !completed)
			{
				Complete();
			}
		}

		public IDictionary<string, string> GetAllConfigPairs()
		{
			return new Dictionary<string, string>(pairs);
		}

		public void SetDefault(IDictionary<string, string> defaults)
		{
			foreach (var pair in defaults)
			{
				pairs[pair.Key] = pair.Value;
			}
		}

		protected abstract Task<Dictionary<string, string>> Fetch();

		private void Complete()
		{
			completed = true;
			foreach (var pair in fetching.Result)
			{
				pairs[pair.Key] = pair.Value;
			}
			Configuration.Apply(GetAllConfigPairs());
		}
	}

	/// <summary>
	/// Reads the shipped defaults from Resources/Configs/RemoteConfigDefaults, a JSON object whose
	/// members are the config keys.
	/// </summary>
	public class LocalConfigFetcher : ConfigFetcher
	{
		private const string DefaultsPath = "Configs/RemoteConfigDefaults";

		protected override Task<Dictionary<string, string>> Fetch()
		{
			var asset = Resources.Load<TextAsset>(DefaultsPath);
			if (asset == null)
			{
				Debug.LogError("No local configs at Resources/" + DefaultsPath);
				return Task.FromResult(new Dictionary<string, string>());
			}

			var text = asset.text;
			return Task.Run(() =>
			{
				var result = new Dictionary<string, string>();
				foreach (var property in JObject.Parse(text).Properties())
				{
					result[property.Name] = property.Value.ToString(Newtonsoft.Json.Formatting.None);
				}
				return result;
			});
		}
	}

	/// <summary>
	/// The program has no remote config service, so no remote value ever answers and the
	/// defaults (the local configs) stay in force.
	/// </summary>
	public class RemoteConfigFetcher : ConfigFetcher
	{
		protected override Task<Dictionary<string, string>> Fetch()
		{
			Debug.Log("RemoteConfigFetcher: no remote config source, keeping the defaults");
			return Task.FromResult(new Dictionary<string, string>());
		}
	}
}

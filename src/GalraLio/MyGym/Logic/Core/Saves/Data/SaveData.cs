using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GalraLio.MyGym.Logic.Core.Saves.Data
{
	public class SaveTimestamp
	{
		[JsonProperty("utc")] public DateTime UtcTime { get; set; }

		public static SaveTimestamp Now
		{
			get { return new SaveTimestamp { UtcTime = DateTime.UtcNow }; }
		}
	}

	public class SaveHeader
	{
		[JsonProperty("timestamp")] public SaveTimestamp SaveTimestamp { get; set; }
	}

	/// <summary>
	/// The content of a save: its header and each component's part by [SaveComponent] name.
	/// </summary>
	public class SaveFile
	{
		[JsonProperty("header")] public SaveHeader Header { get; set; }

		[JsonProperty("components")]
		public Dictionary<string, JToken> Components { get; set; } = new Dictionary<string, JToken>();
	}

	/// <summary>
	/// A save going to or coming from storage. Result is null when no save existed (IsInitial).
	/// </summary>
	public class SaveData
	{
		public SaveFile Result { get; set; }

		public bool IsInitial { get; set; }
	}
}

using System.Collections.Generic;
using UnityEngine;

namespace GalraLio.MyGym.Data
{
	/// <summary>
	/// Localised texts by key, read once from Resources/Data/Localization ({"key": "text", ...}).
	/// A key missing from the table is returned as is.
	/// </summary>
	public static class Loc
	{
		private const string TablePath = "Data/Localization";

		private static Dictionary<string, string> texts;

		private static Dictionary<string, string> Texts
		{
			get
			{
				if (texts == null)
				{
					var asset = Resources.Load<TextAsset>(TablePath);
					texts = asset != null
						? new Parser().ParseJson<Dictionary<string, string>>(asset.text)
						: new Dictionary<string, string>();
					if (asset == null)
						Debug.LogError("Loc: no localisation table at Resources/" + TablePath);
				}
				return texts;
			}
		}

		public static string Get(string key)
		{
			string text;
			return key != null && Texts.TryGetValue(key, out text) ? text : key;
		}

		/// <summary>
		/// The text formatted with args; a text that names more arguments than given is returned
		/// unformatted (InitNetworkCommand formats the maintenance message with one, then two).
		/// </summary>
		public static string Get(string key, params object[] args)
		{
			var text = Get(key);
			try
			{
				return string.Format(text, args);
			}
			catch (System.FormatException)
			{
				return text;
			}
		}
	}
}

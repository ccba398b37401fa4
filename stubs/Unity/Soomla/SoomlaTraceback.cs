// Stand-in for the Soomla Traceback analytics SDK (a service): keeps the app key, user id and tags
// it was given and logs them; nothing is sent anywhere.
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Traceback
{
	public static class SoomlaTraceback
	{
		public static string UserId { get; private set; }
		public static readonly List<string> Tags = new List<string>();

		public static void Initialize(string appKey, string userId)
		{
			UserId = userId;
			Debug.Log($"Soomla Traceback: initialized (app key '{appKey}', user '{userId}').");
		}

		public static void AddTags(List<string> tags)
		{
			Tags.AddRange(tags);
			Debug.Log($"Soomla Traceback: tags {string.Join(", ", tags)}.");
		}
	}
}

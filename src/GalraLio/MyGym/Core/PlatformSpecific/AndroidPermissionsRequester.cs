/*
 * Checks and requests Android runtime permissions. GetPermissionsState builds the list from the
 * current grant state of each name. RequestPermissionsAsync asks only for the entries not yet
 * granted. The grant or deny callback updates the matching entry in place, and the method polls
 * until every requested permission has answered, then returns the same list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace GalraLio.MyGym.Core.PlatformSpecific
{
	public static class AndroidPermissionsRequester
	{
		public class PermissionInfo
		{
			public string name;
			public bool granted;
		}

		public static List<PermissionInfo> GetPermissionsState(string[] neededPermissions)
		{
			return neededPermissions
					.Select(n => new PermissionInfo {name = n, granted = AndroidPermissionsManager.IsPermissionGranted(n)})
					.ToList();
		}

		public static async Task<List<PermissionInfo>> RequestPermissionsAsync(List<PermissionInfo> permissions, int checkDelayPauseMs = 100)
		{
			// A callback lowers this count only when its name matches a listed entry, and the loop
			// below waits for the count to reach zero.
			int pendingPermissionsCount = permissions.Count(pi => pi.granted == false);
			if (pendingPermissionsCount > 0)
			{
				var callback = new AndroidPermissionCallback(
						name =>
						{
							var pi = permissions.FirstOrDefault(p => p.name == name);
							if (pi != null)
							{
								pi.granted = true;
								pendingPermissionsCount--;
							}
						},
						name =>
						{
							var pi = permissions.FirstOrDefault(p => p.name == name);
							if (pi != null)
							{
								pi.granted = false;
								pendingPermissionsCount--;
							}
						}
				);

				AndroidPermissionsManager.RequestPermission(
						permissions.Where(pi => pi.granted == false).Select(pi => pi.name).ToArray(),
						callback
				);

				// Polls every checkDelayPauseMs milliseconds, 100 by default, instead of awaiting
				// a completion signal.
				while (pendingPermissionsCount > 0)
					await Task.Delay(checkDelayPauseMs);
			}

			return permissions;
		}
	}
}

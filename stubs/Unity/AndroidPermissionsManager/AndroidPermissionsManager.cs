// Stand-in for the Android runtime-permissions plug-in (a device service): AndroidPermissionsManager
// keeps the granted permissions (Granted); a request is answered at once through the callback, as a
// user who grants every permission asked for except those in Refused.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AndroidPermissionCallback
{
	internal readonly Action<string> onGranted, onDenied;

	public AndroidPermissionCallback(Action<string> onGranted, Action<string> onDenied)
	{
		this.onGranted = onGranted;
		this.onDenied = onDenied;
	}
}

public static class AndroidPermissionsManager
{
	public static readonly HashSet<string> Granted = new HashSet<string>();
	public static readonly HashSet<string> Refused = new HashSet<string>();

	public static bool IsPermissionGranted(string permission) => Granted.Contains(permission);

	public static void RequestPermission(string[] permissions, AndroidPermissionCallback callback)
	{
		foreach (var permission in permissions)
		{
			if (Refused.Contains(permission))
			{
				Debug.Log($"AndroidPermissionsManager: {permission} denied by the user.");
				callback.onDenied?.Invoke(permission);
				continue;
			}
			Granted.Add(permission);
			Debug.Log($"AndroidPermissionsManager: {permission} granted by the user.");
			callback.onGranted?.Invoke(permission);
		}
	}
}

// Stand-in for the UnifiedNotifications plug-in: the phone's local notifications (a device service).
// UnifiedNotificationsService keeps what is scheduled (Scheduled: id, fire date, title, message ...)
// and logs every change. A notification whose fire date has passed counts as shown, the others as
// pending; Cancel/Clear remove the kinds they are asked to.
using System;
using System.Collections.Generic;
using UnifiedNotifications.Extensions.Android;
using UnityEngine;

namespace UnifiedNotifications
{
	public class LocalNotification
	{
		NotificationExtensionAndroid android;

		public string id { get; internal set; }
		public DateTime fireDate { get; internal set; }
		public string title { get; set; }
		public string message { get; set; }
		public bool useSound { get; set; }
		public string customSoundName { get; set; }

		/// <summary>The platform settings of this notification (Android: INotificationExtensionAndroid);
		/// create makes them when missing, else null is returned.</summary>
		public T GetExtension<T>(bool create) where T : class
		{
			if (create) android ??= new NotificationExtensionAndroid();
			return android as T;
		}
	}

	public static class UnifiedNotificationsService
	{
		public static readonly List<LocalNotification> Scheduled = new List<LocalNotification>();

		public static LocalNotification CreateLocalNotification() => new LocalNotification();

		public static void ScheduleLocalNotification(string id, DateTime when, LocalNotification notification, bool cancelPrevious)
		{
			if (cancelPrevious) Scheduled.RemoveAll(n => n.id == id);
			notification.id = id;
			notification.fireDate = when;
			Scheduled.Add(notification);
			Debug.Log($"Notifications: '{id}' scheduled for {when:u}: {notification.title} / {notification.message}");
		}

		public static void CancelLocalNotification(string id, bool cancelPending, bool cancelShown)
		{
			var count = Scheduled.RemoveAll(n => n.id == id && Matches(n, cancelPending, cancelShown));
			Debug.Log($"Notifications: '{id}' cancelled ({count}).");
		}

		public static void ClearLocalNotifications(bool clearPending, bool clearShown)
		{
			var count = Scheduled.RemoveAll(n => Matches(n, clearPending, clearShown));
			Debug.Log($"Notifications: cleared ({count}).");
		}

		static bool Matches(LocalNotification n, bool pending, bool shown) => n.fireDate > DateTime.UtcNow ? pending : shown;
	}
}

namespace UnifiedNotifications.Extensions.Android
{
	public interface INotificationExtensionAndroid
	{
		string smallIconResource { get; set; }
		string largeIconResource { get; set; }
		bool useVibration { get; set; }
		int[] vibrationPattern { get; set; }
		bool useLights { get; set; }
		Color lightsColor { get; set; }
		int lightsOn { get; set; }
		int lightsOff { get; set; }
	}

	class NotificationExtensionAndroid : INotificationExtensionAndroid
	{
		public string smallIconResource { get; set; }
		public string largeIconResource { get; set; }
		public bool useVibration { get; set; }
		public int[] vibrationPattern { get; set; }
		public bool useLights { get; set; }
		public Color lightsColor { get; set; }
		public int lightsOn { get; set; }
		public int lightsOff { get; set; }
	}
}

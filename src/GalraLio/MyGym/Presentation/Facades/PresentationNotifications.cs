/*
 * Turns named notification requests into platform local notifications through
 * UnifiedNotificationsService, using descriptions configured in the inspector. A logical name is
 * resolved to its description, and the description's id is what gets scheduled or cancelled.
 * SetNotification drops requests that fall inside the dead zone, builds a localized title and
 * message from keys derived from the name, applies sound plus Android vibration, lights and icons,
 * then schedules under the id. An unknown name is logged as an error and the request is ignored.
 */
using System;
using System.Linq;
using GalraLio.MyGym.Data;
using GalraLio.MyGym.Logic.Notifications.Facade;
using GalraLio.MyGym.Presentation.Base;
using UnifiedNotifications;
using UnifiedNotifications.Extensions.Android;
using UnityEngine;

namespace GalraLio.MyGym.Presentation.Facades
{
	/// <summary>
	/// Manage platform-specific visual elements based on logic events. 
	/// All logic resides in the according LogicNotifications manager that processes events and uses the methods below to manipulate platform out-of-game notifications.
	/// Uses:
	/// - local notifications.
	/// </summary>
	[AddComponentMenu("Kingdom/Presentation/PresentationNotifications")]
	public class PresentationNotifications : BasePresenter<PresentationNotifications, LogicNotifications>
	{
		[Serializable]
		public class NotificationDescription
		{
			/// <summary>
			/// The name is the key callers pass; the id is what the notification service schedules
			/// and cancels under.
			/// </summary>
			public string name;
			public string id;

			[Header("Icons")]
			public string smallIcon;
			public string largeIcon;

			[Header("Sound")]
			public bool useSound;
			public string customSoundName;

			[Header("Vibration")]
			public bool useVibration;
			public int[] vibrationPattern;

			[Header("Lights")]
			public bool useLights;
			public Color lightsColor;
			/// <summary>
			/// Light on and off durations in milliseconds; they are applied only when useLights is
			/// set.
			/// </summary>
			public int lightsOnMs;
			public int lightsOffMs;
		}
		
		/// <summary>
		/// Lookups take the first description with a matching name, so a later entry with a
		/// duplicate name is never used.
		/// </summary>
		[SerializeField] protected NotificationDescription[] notifications;
		[Tooltip("Time duration (in seconds from now) in which requests are ignored.")]
		[SerializeField] protected float deadZoneTime;

		public void ClearLocalNotifications()
		{
			UnifiedNotificationsService.ClearLocalNotifications(true, true);
		}

		public void CancelLocalNotification(string name, bool cancelPending, bool cancelShown)
		{
			var notification = notifications.Where(x => x.name == name).FirstOrDefault();
			if (notification == null)
			{
				GalraLio.Debug.LogErrorFormat("Unknown notification description '{0}'.", name);
			}
			else
			{
				UnifiedNotificationsService.CancelLocalNotification(notification.id, cancelPending, cancelShown);
			}
		}

		/// <summary>
		/// Sets the notification up internally provided parameters.
		/// </summary>
		/// <param name="name">Notification's name</param>
		/// <param name="when">Notification's fire date</param>
		/// <param name="cancelPrevious">If <c>true</c> - previously scheduled notifications with same id are cancelled</param>
		/// <param name="messageParameters">If message requires variable input, the variables goes here (optional; use only for messages with variable input)</param>
		public void SetNotification(string name, DateTime when, bool cancelPrevious, params string[] messageParameters)
		{
			var notification = notifications.Where(x => x.name == name).FirstOrDefault();
			if (notification == null)
			{
				GalraLio.Debug.LogErrorFormat("Unknown notification description '{0}'.", name);
			}
			else
			{
				// The comparison uses UtcNow, so callers must pass UTC times. For example, with
				// deadZoneTime 60, a request for now plus 30 seconds is ignored, while now plus
				// 120 seconds is scheduled.
				if (deadZoneTime > 0 && when < DateTime.UtcNow + TimeSpan.FromSeconds(deadZoneTime))
				{
					GalraLio.Debug.LogFormat("Fire date of notification '{0}' is too soon ({1}), ignoring it.", name, when);
					return;
				}
				// Localization keys come from the name; for example, "DailyQuest" reads
				// "NotificationDailyQuestTitle" and "NotificationDailyQuestMessage". Parameters
				// are substituted only when some are given.
				var notificationTitle = Loc.Get($"Notification{notification.name}Title");
				var notificationMessage = (messageParameters != null && messageParameters.Length > 0)
                    ? Loc.Get($"Notification{notification.name}Message", messageParameters)
                    : Loc.Get($"Notification{notification.name}Message");

				// Setup notification
				var localNotification = UnifiedNotificationsService.CreateLocalNotification();

				localNotification.title = notificationTitle;
				localNotification.message = notificationMessage;
				localNotification.useSound = notification.useSound;
				// An empty customSoundName leaves the default sound in place.
				if (notification.useSound && notification.customSoundName != "")
					localNotification.customSoundName = notification.customSoundName;
				// Vibration, lights and icons are set through the Android extension of the
				// notification.
				INotificationExtensionAndroid android = localNotification.GetExtension<INotificationExtensionAndroid>(true);
				android.useVibration = notification.useVibration;
				if (notification.useVibration && notification.vibrationPattern != null)
					android.vibrationPattern = notification.vibrationPattern;
				android.useLights = notification.useLights;
				if (notification.useLights)
				{
					android.lightsColor = notification.lightsColor;
					android.lightsOn = notification.lightsOnMs;
					android.lightsOff = notification.lightsOffMs;
				}
				// Empty icon names leave the default icons in place.
				if (notification.smallIcon != "") android.smallIconResource = notification.smallIcon;
				if (notification.largeIcon != "") android.largeIconResource = notification.largeIcon;

				// Fire notification
				UnifiedNotificationsService.ScheduleLocalNotification(notification.id, when, localNotification, cancelPrevious);
			}
		}
	}
}

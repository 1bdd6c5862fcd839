using UnityEngine;
using VoxelBusters.NativePlugins;
using System;

/// <summary>
/// Static entry points reach the scene object through Instance, so one NotificationManager must
/// have run Awake before any of them is called.
/// </summary>
public class NotificationManager : MonoBehaviour
{
	//Singleton
	public static NotificationManager Instance;

	void Awake()
	{
		Instance = this;
	}

	public static void RegisterForNotifications()
	{
		// Asks the OS for alert, badge and sound permission before anything is scheduled.
		NPBinding.NotificationService.RegisterNotificationTypes(NotificationType.Alert | NotificationType.Badge | NotificationType.Sound);

		Instance.InitializePushwoosh();

		// The flag is set before the first reminder is scheduled, because
		// ScheduleLocalNotification returns early while it is false.
		User.Instance.hasRegisteredForNotifcations = true;
		User.Save();

		// The drop timer is read in seconds, so a value of 3600 makes a reminder one hour from
		// now.
		int sullyTimer = SullyDropBehavior.GetTimerForNextDrop(0);
		TimeSpan timespan = new TimeSpan(0, 0, sullyTimer);
		NotificationManager.ScheduleLocalNotification(Lingo.localization.Get("local_notification_action").ToUpper(), Lingo.localization.Get("local_notification_message"), timespan);
	}

	/// <summary>
	/// Schedules the local notification. Corresponding fields will appear in notification body when its delivered.
	/// </summary>
	/// <param name="title">Title.</param>
	/// <param name="body">Body.</param>
	/// <param name="timeToNotification">Relative time.</param>
	public static void ScheduleLocalNotification(string title, string body, TimeSpan timeToNotification)
	{
		// Nothing is scheduled until the player has registered, so calls made earlier are silently
		// dropped.
		if (!User.Instance.hasRegisteredForNotifcations)
			return;
		var userInfoDict     = new System.Collections.Generic.Dictionary<string, string>();
		userInfoDict["data"] = string.Empty;
		
		CrossPlatformNotification notification = new CrossPlatformNotification();
		notification.AlertBody    = body;
		// Fire time is local device time plus the offset, computed at the moment of the call.
		notification.FireDate     = System.DateTime.Now + timeToNotification;
		notification.SoundName	  = "hud_mp_respawn.wav";
		
		// Use AndroidProperties to configure properties specific to Android platform.
		CrossPlatformNotification.AndroidSpecificProperties androidProperties = new CrossPlatformNotification.AndroidSpecificProperties();

		// Content title is only for Android platform.
		androidProperties.ContentTitle      = "UNCHARTED: Fortune Hunter";
		androidProperties.TickerText    = string.Empty;
		// Since large icon is android specific, use AndroidSpecificProperties.
		androidProperties.LargeIcon = "ic_launcher.png";
		notification.AndroidProperties = androidProperties;

		notification.UserInfo     = userInfoDict;
		NPBinding.NotificationService.ScheduleLocalNotification(notification);
	}

	/// <summary>
	/// Same as the TimeSpan overload but with an absolute fire time and no custom sound; the title
	/// argument is not used by either overload.
	/// </summary>
	public static void ScheduleLocalNotification(string title, string body, DateTime timeOfNotification)
	{
		if (!User.Instance.hasRegisteredForNotifcations)
			return;
		var userInfoDict     = new System.Collections.Generic.Dictionary<string, string>();
		userInfoDict["data"] = string.Empty;
		
		CrossPlatformNotification notification = new CrossPlatformNotification();
		notification.AlertBody    = body;
		notification.FireDate     = timeOfNotification;
		
		// Use AndroidProperties to configure properties specific to Android platform.
		CrossPlatformNotification.AndroidSpecificProperties androidProperties = new CrossPlatformNotification.AndroidSpecificProperties();
		
		// Content title is only for Android platform.
		androidProperties.ContentTitle      = "UNCHARTED: Fortune Hunter";
		androidProperties.TickerText    = string.Empty;
		// Since large icon is android specific, use AndroidSpecificProperties.
		androidProperties.LargeIcon = "ic_launcher.png";
		notification.AndroidProperties = androidProperties;

		notification.UserInfo     = userInfoDict;
		NPBinding.NotificationService.ScheduleLocalNotification(notification);
	}

	public static void ClearLocalNotifications()
	{

		// Before registration there is nothing of ours to cancel, so the plugin is not called.
		if (!User.Instance.hasRegisteredForNotifcations)
			return;

		// Cancelling stops pending reminders, and clearing removes ones already delivered.
		NPBinding.NotificationService.CancelAllLocalNotification();
		NPBinding.NotificationService.ClearNotifications();
	}

	private void InitializePushwoosh(){

	}
	private void OnRegisteredForPushNotifications(string token)
	{
		
	}

	private void OnFailedToRegisteredForPushNotifications(string error)
	{

	}

	private void OnPushNotificationsReceived(string payload)
	{
		
	}
}

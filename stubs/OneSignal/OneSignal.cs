// Stand-in for the OneSignal push service SDK: the builder the game initialises, an id that the
// stand-in generates, and notifications that arrive only when a test's own call sends one.
using System;
using System.Collections.Generic;

public static class OneSignal
{
	public enum OSInFocusDisplayOption { None, InAppAlert, Notification }

	public delegate void NotificationOpened(OSNotificationOpenedResult result);
	public delegate void NotificationReceived(OSNotification notification);
	public delegate void IdsAvailableCallback(string playerId, string pushToken);

	static NotificationOpened opened;
	static NotificationReceived received;

	public static string UserId { get; private set; }
	public static bool Registered { get; private set; }

	public static Builder StartInit(string appId, string googleProjectNumber)
	{
		return new Builder();
	}

	public static void IdsAvailable(IdsAvailableCallback callback)
	{
		// The id is a random GUID kept for later calls, and the push token is always null; the
		// real SDK gets both from OneSignal's service.
		if (UserId == null)
			UserId = Guid.NewGuid().ToString();
		callback(UserId, null);
	}

	public static void RegisterForPushNotifications()
	{
		Registered = true;
	}

	/// <summary>
	/// A test's own call: a push arrives, received when the program is in front, opened otherwise.
	/// </summary>
	public static void SendNotification(string body, Dictionary<string, object> additionalData, bool isAppInFocus)
	{
		OSNotification notification = new OSNotification(body, additionalData, isAppInFocus);
		if (isAppInFocus)
		{
			if (received != null)
				received(notification);
		}
		else if (opened != null)
		{
			opened(new OSNotificationOpenedResult(notification));
		}
	}

	public class Builder
	{
		public Builder HandleNotificationOpened(NotificationOpened handler)
		{
			opened = handler;
			return this;
		}

		public Builder HandleNotificationReceived(NotificationReceived handler)
		{
			received = handler;
			return this;
		}

		public Builder InFocusDisplaying(OSInFocusDisplayOption option)
		{
			return this;
		}

		public Builder Settings(Dictionary<string, bool> settings)
		{
			return this;
		}

		/// <summary>
		/// Does nothing, and the display option and settings above are ignored; the real EndInit
		/// starts the SDK with them.
		/// </summary>
		public void EndInit() {}
	}
}

public class OSNotification
{
	public OSNotification(string body, Dictionary<string, object> additionalData, bool isAppInFocus)
	{
		payload = new OSNotificationPayload { body = body, additionalData = additionalData };
		this.isAppInFocus = isAppInFocus;
	}

	public OSNotificationPayload payload { get; private set; }
	public bool isAppInFocus { get; private set; }
	public int displayType { get; private set; }
}

public class OSNotificationPayload
{
	public string body { get; set; }
	public Dictionary<string, object> additionalData { get; set; }
}

public class OSNotificationOpenedResult
{
	public OSNotificationOpenedResult(OSNotification notification)
	{
		this.notification = notification;
		action = new OSNotificationAction();
	}

	public OSNotification notification { get; private set; }
	public OSNotificationAction action { get; private set; }
}

public class OSNotificationAction
{
	public string actionID { get; set; }
}

// Stands in for the UTNotifications plug-in: keeps the notifications scheduled and posted, and
// never sends a registration id (no push service is reached).
using System;
using System.Collections.Generic;

namespace UTNotifications
{
	public class ReceivedNotification
	{
		public string title;
		public string text;
		public int id;
		public IDictionary<string, string> userData;
		public string notificationProfile;

		public ReceivedNotification(string title, string text, int id, IDictionary<string, string> userData, string notificationProfile)
		{
			this.title = title;
			this.text = text;
			this.id = id;
			this.userData = userData;
			this.notificationProfile = notificationProfile;
		}
	}

	public class Manager
	{
		public delegate void OnSendRegistrationIdHandler(string providerName, string registrationId);
		public delegate void OnNotificationsReceivedHandler(IList<ReceivedNotification> receivedNotifications);

		private static Manager instance;
		public static Manager Instance { get { return instance ?? (instance = new Manager()); } }

		public event OnSendRegistrationIdHandler OnSendRegistrationId;
		public event OnNotificationsReceivedHandler OnNotificationsReceived;

		public bool Initialized { get; private set; }
		public readonly List<ReceivedNotification> Posted = new List<ReceivedNotification>();
		public readonly Dictionary<int, KeyValuePair<DateTime, ReceivedNotification>> Scheduled = new Dictionary<int, KeyValuePair<DateTime, ReceivedNotification>>();

		public bool Initialize(bool willHandleReceivedNotifications, int startId = 0, bool incrementalId = false)
		{
			Initialized = true;
			return true;
		}

		public void ScheduleNotification(int triggerInSeconds, string title, string text, int id, IDictionary<string, string> userData = null, string notificationProfile = null)
		{
			// Here the notification is only recorded: nothing shows it when its time comes and
			// OnNotificationsReceived is never raised, whereas UTNotifications hands it to the
			// device to show.
			Scheduled[id] = new KeyValuePair<DateTime, ReceivedNotification>(DateTime.Now.AddSeconds(triggerInSeconds), new ReceivedNotification(title, text, id, userData, notificationProfile));
		}

		public void PostLocalNotification(string title, string text, int id, IDictionary<string, string> userData = null, string notificationProfile = null)
		{
			Posted.Add(new ReceivedNotification(title, text, id, userData, notificationProfile));
		}

		public void CancelAllNotifications()
		{
			Scheduled.Clear();
		}
	}
}

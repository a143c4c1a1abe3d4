// Stand-in for the Android notifications package: the device's notifications are kept pending
// here and printed when scheduled or cancelled.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications {
	public enum NotificationIcon {
		Bell
	}

	public static class NotificationManager {
		public static readonly List<Tuple<DateTime, string, string>> pending = new List<Tuple<DateTime, string, string>>();

		public static void SendWithAppIcon(TimeSpan delay, string title, string message, Color smallIconColor, NotificationIcon smallIcon) {
			pending.Add(Tuple.Create(DateTime.UtcNow + delay, title, message));
			Console.WriteLine("Notification at " + pending[pending.Count - 1].Item1.ToString("u") + ": " + title + ", " + message);
		}

		public static void CancelAll() {
			pending.Clear();
			Console.WriteLine("Notifications cancelled");
		}
	}
}

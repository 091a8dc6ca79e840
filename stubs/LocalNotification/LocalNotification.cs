// Stand-in for the Android local notification plugin (LocalNotification): a notification is scheduled
// under an id, after a delay in seconds (as the callers pass it), and can be cancelled by that id.
// Nothing is shown here: scheduling and cancelling are logged and the scheduled ones kept in
// `scheduled`, where a test can read them.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class LocalNotification
{
	public class Notification
	{
		public int id;
		public long delaySeconds;
		public DateTime fireTime;
		public string title;
		public string message;
		public Color32 bgColor;
		public bool sound;
		public bool vibrate;
		public bool lights;
		public string bigIcon;
	}

	/// <summary>The notifications scheduled and not cancelled, by id (a new one replaces the old).</summary>
	public static readonly Dictionary<int, Notification> scheduled = new Dictionary<int, Notification>();

	public static void SendNotification(int id, long delay, string title, string message, Color32 bgColor, bool sound, bool vibrate, bool lights, string bigIcon)
	{
		Notification notification = new Notification();
		notification.id = id;
		notification.delaySeconds = delay;
		notification.fireTime = DateTime.Now.AddSeconds(delay);
		notification.title = title;
		notification.message = message;
		notification.bgColor = bgColor;
		notification.sound = sound;
		notification.vibrate = vibrate;
		notification.lights = lights;
		notification.bigIcon = bigIcon;
		scheduled[id] = notification;
		Debug.Log("Notification " + id + " scheduled in " + delay + " s (" + notification.fireTime + "): " + title + " - " + message);
	}

	public static void CancelNotification(int id)
	{
		scheduled.Remove(id);
		Debug.Log("Notification " + id + " cancelled");
	}
}

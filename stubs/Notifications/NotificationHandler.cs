// Stand-in for the local-notification plugin (global NotificationHandler): keeps the pending notifications in a
// static list (one per id, a new one replacing the old) and logs what it is given.
using System.Collections.Generic;
using UnityEngine;

public class NotificationHandler {
    public enum NotificationExecuteMode {
        Inexact,
        Exact,
        ExactAndAllowWhileIdle,
        InAppOnly
    }

    public class Notification {
        public int id;
        public long delay;
        public string title;
        public string message;
        public Color32 bgColor;
        public bool sound;
        public bool vibrate;
        public bool lights;
        public string bigIcon;
        public NotificationExecuteMode executeMode;
    }

    public static readonly List<Notification> Pending = new List<Notification>();

    /// <summary>
    /// Unlike the plugin, which shows the notification on the device once the delay has passed,
    /// this stub never counts the delay down, so an entry stays in Pending until it is cancelled or
    /// replaced.
    /// </summary>
    public static void SendNotification(int id, long delay, string title, string message, Color32 bgColor, bool sound = true, bool vibrate = true, bool lights = true, string bigIcon = "", NotificationExecuteMode executeMode = NotificationExecuteMode.Inexact) {
        Pending.RemoveAll(n => n.id == id);
        Pending.Add(new Notification {
            id = id, delay = delay, title = title, message = message, bgColor = bgColor,
            sound = sound, vibrate = vibrate, lights = lights, bigIcon = bigIcon, executeMode = executeMode
        });
        Debug.Log("NotificationHandler: notification " + id + " in " + delay + "s: " + title + " / " + message);
    }

    public static void CancelNotification(int id) {
        Pending.RemoveAll(n => n.id == id);
        Debug.Log("NotificationHandler: notification " + id + " cancelled");
    }
}

// Stands in for the device's local notifications (no phone here): what the game schedules is kept in Scheduled,
// in order; nothing is shown.
using System;
using System.Collections.Generic;

public static class LocalNotificationsDevice
{
    public class Notification
    {
        public string Title;
        public string Text;
        public DateTime FireTime;
    }

    public static readonly List<Notification> Scheduled = new List<Notification>();

    public static void Schedule(string title, string text, TimeSpan delay)
    {
        Scheduled.Add(new Notification { Title = title, Text = text, FireTime = DateTime.Now + delay });
    }

    public static void CancelAll()
    {
        Scheduled.Clear();
    }
}

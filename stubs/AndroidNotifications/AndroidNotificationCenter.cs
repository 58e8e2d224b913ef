// Stand-in for Unity's Mobile Notifications package (Unity.Notifications.Android): keeps what is scheduled (Scheduled, by id) and which ids were cancelled (Cancelled) so a test can list them.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Unity.Notifications.Android
{
    public enum Importance
    {
        None,
        Low,
        Default,
        High
    }

    public enum NotificationStatus
    {
        Unknown,
        Scheduled
    }

    public struct AndroidNotification
    {
        public string Title { get; set; }
        public string Text { get; set; }
        public string SmallIcon { get; set; }
        public string LargeIcon { get; set; }
        public DateTime FireTime { get; set; }
    }

    public class AndroidNotificationChannel
    {
        internal readonly string id;
        internal readonly Importance importance;

        public AndroidNotificationChannel(string id, string name, string description, Importance importance)
        {
            this.id = id;
            this.importance = importance;
        }
    }

    public static class AndroidNotificationCenter
    {
        // Test hooks: what is scheduled now, by id (a new one with the same id replaces it), and every id cancelled while scheduled, in order.
        public static Dictionary<int, AndroidNotification> Scheduled = new Dictionary<int, AndroidNotification>();
        public static List<int> Cancelled = new List<int>();

        public static void RegisterNotificationChannel(AndroidNotificationChannel channel)
        {
            Debug.Log("[Notifications] RegisterNotificationChannel " + channel.id + " " + channel.importance);
        }

        public static void SendNotificationWithExplicitID(AndroidNotification notification, string channelId, int id)
        {
            Debug.Log("[Notifications] schedule " + id + " on " + channelId + " at " + notification.FireTime.ToString("u") + ": " + notification.Title);
            Scheduled[id] = notification;
        }

        public static NotificationStatus CheckScheduledNotificationStatus(int id)
        {
            return Scheduled.ContainsKey(id) ? NotificationStatus.Scheduled : NotificationStatus.Unknown;
        }

        public static void CancelNotification(int id)
        {
            Debug.Log("[Notifications] CancelNotification " + id);
            if (Scheduled.Remove(id))
            {
                Cancelled.Add(id);
            }
        }

        public static void CancelAllScheduledNotifications()
        {
            Debug.Log("[Notifications] CancelAllScheduledNotifications");
            Cancelled.AddRange(Scheduled.Keys);
            Scheduled.Clear();
        }

        // Nothing is ever displayed by the stand-in.
        public static void CancelAllDisplayedNotifications()
        {
            Debug.Log("[Notifications] CancelAllDisplayedNotifications");
        }

        public static void CancelAllNotifications()
        {
            Debug.Log("[Notifications] CancelAllNotifications");
            Cancelled.AddRange(Scheduled.Keys);
            Scheduled.Clear();
        }
    }
}

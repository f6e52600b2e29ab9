// Stand-in for the RGPlugins push-notification service (RGPlugins.PushNotification): local notifications are kept in memory.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RGPlugins.PushNotification
{
    public class PushNotificationData
    {
        public string DataForDeveloper;
    }

    public static class RGPushNotification
    {
        /// <summary>A scheduled local notification: kind (URL, Image, Message), id, message, extra, data, time.</summary>
        public class Scheduled
        {
            public string Kind;
            public int Id;
            public string Message;
            public string Extra;
            public string Data;
            public long Time;
        }

        public static event Action<string> onPushNotificationRegistration;
        public static event Action<PushNotificationData> onLocalNotificationOpened;
        public static event Action<PushNotificationData> onRemoteNotificationOpened;
        public static event Action<PushNotificationData> onRewardNotificationOpened;

        public static readonly List<Scheduled> ScheduledNotifications = new List<Scheduled>();

        private static string _registrationId;

        internal static void Register()
        {
            if (_registrationId == null)
            {
                _registrationId = Guid.NewGuid().ToString("N");
            }
            onPushNotificationRegistration?.Invoke(_registrationId);
        }

        public static void ScheduleLocalNoti_URL(string message, string url, string data, int id, long time)
        {
            Schedule("URL", id, message, url, data, time);
        }

        public static void ScheduleLocalNoti_Image(string message, string image, string data, int id, long time)
        {
            Schedule("Image", id, message, image, data, time);
        }

        public static void ScheduleLocalNoti_Message(string message, string data, int id, long time)
        {
            Schedule("Message", id, message, null, data, time);
        }

        public static void CancelLocalNotification(int id)
        {
            ScheduledNotifications.RemoveAll(n => n.Id == id);
        }

        /// <summary>No notification opens the app here, so nothing is pending.</summary>
        public static void GetPendingPushData()
        {
        }

        private static void Schedule(string kind, int id, string message, string extra, string data, long time)
        {
            ScheduledNotifications.Add(new Scheduled { Kind = kind, Id = id, Message = message, Extra = extra, Data = data, Time = time });
            Debug.Log("Local notification " + kind + " #" + id + " in " + time + ": " + message);
        }
    }
}

// Stand-in for the native plugins' entry point, alert dialogs and local notifications: no device.
// An alert is logged and its button pressed; scheduled notifications are kept, and the host raises
// the received-notification event for those that are due. The demo types only let the plugin's
// demo script compile.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VoxelBusters.NativePlugins;

public static class NPBinding
{
    public static Billing Billing { get; } = new Billing();
    public static UI UI { get; } = new UI();
    public static NotificationService NotificationService { get; } = new NotificationService();
}

namespace VoxelBusters.NativePlugins
{
    public class UI
    {
        public delegate void AlertDialogCompletion(string _buttonPressed);

        public void ShowAlertDialogWithSingleButton(string _title, string _message, string _button, AlertDialogCompletion _onCompletion)
        {
            Debug.Log("Alert: " + _title + " | " + _message + " [" + _button + "]");
            // The completion runs at once with the only button, before this call returns, whereas
            // the plugin's dialog calls back only after the user taps it.
            _onCompletion?.Invoke(_button);
        }
    }

    [Flags]
    public enum NotificationType { None = 0, Badge = 1, Sound = 2, Alert = 4 }

    public enum eNotificationRepeatInterval { NONE, DAY, WEEK }

    public class CrossPlatformNotification
    {
        public class iOSSpecificProperties
        {
            public bool HasAction { get; set; }
            public int BadgeCount { get; set; }
        }

        public class AndroidSpecificProperties
        {
            public string ContentTitle { get; set; }
            public string TickerText { get; set; }
            public string LargeIcon { get; set; }
            public int BadgeCount { get; set; }
        }

        public string AlertBody { get; set; }
        public DateTime FireDate { get; set; }
        public eNotificationRepeatInterval RepeatInterval { get; set; }
        public IDictionary UserInfo { get; set; }
        public iOSSpecificProperties iOSProperties { get; set; }
        public AndroidSpecificProperties AndroidProperties { get; set; }
    }

    public class NotificationService
    {
        public delegate void ReceivedNotificationResponse(CrossPlatformNotification _notification);

        public static event ReceivedNotificationResponse DidReceiveLocalNotificationEvent;

        readonly List<CrossPlatformNotification> scheduled = new List<CrossPlatformNotification>();

        /// <summary>The notifications waiting to fire.</summary>
        public CrossPlatformNotification[] ScheduledNotifications { get { return scheduled.ToArray(); } }

        /// <summary>
        /// This does nothing here, whereas the plugin asks the operating system for permission to
        /// show these kinds of notification.
        /// </summary>
        public void RegisterNotificationTypes(NotificationType _notificationTypes) { }

        public void CancelAllLocalNotification() { scheduled.Clear(); }

        public void ClearNotifications() { }

        public void ScheduleLocalNotification(CrossPlatformNotification _notification) { scheduled.Add(_notification); }

        /// <summary>Host side: the notifications due at the given time fire.</summary>
        public void DeliverDue(DateTime now)
        {
            foreach (CrossPlatformNotification due in scheduled.FindAll(n => n.FireDate <= now))
            {
                scheduled.Remove(due);
                DidReceiveLocalNotificationEvent?.Invoke(due);
            }
        }
    }

    public class AddressBookContact { }
}

namespace VoxelBusters.NativePlugins.Internal
{
    public class NPDisabledFeatureDemo : MonoBehaviour { }
}

namespace VoxelBusters.Utility
{
    public class GUIScrollView : MonoBehaviour { }
}

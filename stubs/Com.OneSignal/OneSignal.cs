// Stand-in for the OneSignal push service SDK (Com.OneSignal, not served here): the init chain DraveVo
// calls, IdsAvailable calling back with the phone's push id, and the phone opening a notification.
using System;
using System.Collections.Generic;
using Com.OneSignal.Abstractions;

namespace Com.OneSignal.Abstractions
{
    public enum LOG_LEVEL { NONE, FATAL, ERROR, WARN, INFO, DEBUG, VERBOSE }

    public enum OSInFocusDisplayOption { None, InAppAlert, Notification }

    public class OSNotificationPayload
    {
        public string body;
        public Dictionary<string, object> additionalData;
    }

    public class OSNotification
    {
        public OSNotificationPayload payload;
    }

    public class OSNotificationOpenedResult
    {
        public OSNotification notification;
    }
}

namespace Com.OneSignal
{
    public delegate void NotificationReceived(OSNotification notification);
    public delegate void NotificationOpened(OSNotificationOpenedResult result);
    public delegate void IdsAvailableCallback(string playerID, string pushToken);

    public class OneSignal
    {
        NotificationOpened opened;
        public static OneSignal Current { get; } = new OneSignal();

        // Set by the phone: its push id and token.
        public string DeviceId { get; set; }
        public string PushToken { get; set; } = Guid.NewGuid().ToString("N");

        public void SetLogLevel(LOG_LEVEL logLevel, LOG_LEVEL visualLevel) { }
        public OneSignal StartInit(string appId) => this;
        public OneSignal Settings(Dictionary<string, bool> settings) => this;
        public OneSignal InFocusDisplaying(OSInFocusDisplayOption option) => this;
        public OneSignal HandleNotificationReceived(NotificationReceived handler) => this;

        public OneSignal HandleNotificationOpened(NotificationOpened handler)
        {
            opened = handler;
            return this;
        }

        public void EndInit() { }
        public void RegisterForPushNotifications() { }
        public void IdsAvailable(IdsAvailableCallback callback) => callback(DeviceId, PushToken);

        // For the phone: the user opens a notification that carries this data.
        public void OpenNotification(string body, Dictionary<string, object> additionalData) =>
            opened?.Invoke(new OSNotificationOpenedResult { notification = new OSNotification { payload = new OSNotificationPayload { body = body, additionalData = additionalData } } });
    }
}

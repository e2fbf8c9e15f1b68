// Stand-in for Xamarin.Essentials (not served here): the device APIs DraveVo calls. The phone stand-in sets
// the network state; preferences live in memory; the browser, dialer and mail print what the phone would open.
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum NetworkAccess { Unknown, None, Local, ConstrainedInternet, Internet }

    public static class Connectivity
    {
        /// <summary>
        /// Settable and starts at Internet, while in Xamarin.Essentials it is read-only and reports
        /// the device's live connection.
        /// </summary>
        public static NetworkAccess NetworkAccess { get; set; } = NetworkAccess.Internet;
    }

    public static class Preferences
    {
        static readonly ConcurrentDictionary<string, object> values = new ConcurrentDictionary<string, object>();
        public static string Get(string key, string defaultValue) => values.TryGetValue(key, out var v) ? (string)v : defaultValue;
        public static bool Get(string key, bool defaultValue) => values.TryGetValue(key, out var v) ? (bool)v : defaultValue;
        public static void Set(string key, string value) => values[key] = value;
        public static void Set(string key, bool value) => values[key] = value;
    }

    public static class Browser
    {
        public static Task OpenAsync(string uri)
        {
            Console.WriteLine("[browser] " + uri);
            return Task.CompletedTask;
        }
    }

    public static class PhoneDialer
    {
        public static void Open(string number) => Console.WriteLine("[dialer] " + number);
    }

    public class EmailMessage
    {
        /// <summary>
        /// Drops the body, unlike Xamarin.Essentials, which keeps it as Body.
        /// </summary>
        public EmailMessage(string subject, string body, params string[] to)
        {
            Subject = subject;
            To = to;
        }

        public string Subject { get; }
        public string[] To { get; }
    }

    public static class Email
    {
        public static Task ComposeAsync(EmailMessage message)
        {
            Console.WriteLine("[mail] to " + string.Join(", ", message.To) + ": " + message.Subject);
            return Task.CompletedTask;
        }
    }

    public class DevicePlatform
    {
        public static DevicePlatform Android { get; } = new DevicePlatform();
        public static DevicePlatform iOS { get; } = new DevicePlatform();
    }

    public static class DeviceInfo
    {
        /// <summary>
        /// Fixed at Android, while Xamarin.Essentials reports the platform the app is running on.
        /// </summary>
        public static DevicePlatform Platform => DevicePlatform.Android;
    }
}

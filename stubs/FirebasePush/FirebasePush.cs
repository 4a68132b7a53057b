// Stand-in for Plugin.FirebasePushNotification: the device's push service; keeps the token and lets the driver raise a token refresh, a received message or an opened one.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;

namespace Plugin.FirebasePushNotification
{
    public class FirebasePushNotificationTokenEventArgs : EventArgs
    {
        public FirebasePushNotificationTokenEventArgs(string token) { Token = token; }
        public string Token { get; }
    }

    public class FirebasePushNotificationDataEventArgs : EventArgs
    {
        public FirebasePushNotificationDataEventArgs(IDictionary<string, object> data) { Data = data; }
        public IDictionary<string, object> Data { get; }
    }

    public class FirebasePushNotificationResponseEventArgs : EventArgs
    {
        public FirebasePushNotificationResponseEventArgs(IDictionary<string, object> data) { Data = data; }
        public IDictionary<string, object> Data { get; }
    }

    public delegate void FirebasePushNotificationTokenEventHandler(object source, FirebasePushNotificationTokenEventArgs e);
    public delegate void FirebasePushNotificationDataEventHandler(object source, FirebasePushNotificationDataEventArgs e);
    public delegate void FirebasePushNotificationResponseEventHandler(object source, FirebasePushNotificationResponseEventArgs e);

    public interface IFirebasePushNotification
    {
        string Token { get; }

        event FirebasePushNotificationTokenEventHandler OnTokenRefresh;
        event FirebasePushNotificationDataEventHandler OnNotificationReceived;
        event FirebasePushNotificationResponseEventHandler OnNotificationOpened;

        /// <summary>Driver: the device gets a new token (sets Token, raises OnTokenRefresh).</summary>
        void RaiseTokenRefresh(string token);

        /// <summary>Driver: a push message arrives while the app runs (raises OnNotificationReceived).</summary>
        void RaiseNotificationReceived(IDictionary<string, object> data);

        /// <summary>Driver: the intent Android delivers when the user taps a push with this data
        /// (each entry as a string extra, as push data arrives).</summary>
        Intent TapIntent(IDictionary<string, object> data);
    }

    public static class CrossFirebasePushNotification
    {
        public static IFirebasePushNotification Current => FirebasePushNotificationManager.Service;
    }

    public static class FirebasePushNotificationManager
    {
        /// <summary>Intent extra listing, one per line, the data keys a push intent carries.</summary>
        public const string DataKeysExtra = "Plugin.FirebasePushNotification.DATA_KEYS";

        internal static readonly PushService Service = new PushService();

        public static bool IsInitialized { get; private set; }

        /// <summary>
        /// Only resetToken has an effect here, dropping Token; the other arguments are ignored, and
        /// nothing registers with Firebase Cloud Messaging as the plugin does.
        /// </summary>
        public static void Initialize(Context context, bool resetToken, bool createDefaultNotificationChannel, bool autoRegistration)
        {
            if (resetToken) Service.ClearToken();
            IsInitialized = true;
        }

        /// <summary>When the intent carries push data, raises OnNotificationOpened with it. With
        /// enableDelayedResponse and no subscriber yet, the data is kept for the first subscriber.</summary>
        public static void ProcessIntent(Activity activity, Intent intent, bool enableDelayedResponse)
        {
            if (intent == null || !intent.HasExtra(DataKeysExtra)) return;
            var data = new Dictionary<string, object>();
            foreach (var key in (intent.GetStringExtra(DataKeysExtra) ?? "").Split('\n'))
                if (key.Length > 0) data[key] = intent.GetStringExtra(key);
            Service.Opened(data, enableDelayedResponse);
        }
    }

    internal sealed class PushService : IFirebasePushNotification
    {
        readonly object gate = new object();
        FirebasePushNotificationResponseEventHandler opened;
        IDictionary<string, object> pendingOpened;

        public string Token { get; private set; }

        public event FirebasePushNotificationTokenEventHandler OnTokenRefresh;
        public event FirebasePushNotificationDataEventHandler OnNotificationReceived;

        public event FirebasePushNotificationResponseEventHandler OnNotificationOpened
        {
            add
            {
                IDictionary<string, object> pending;
                lock (gate) { opened += value; pending = pendingOpened; pendingOpened = null; }
                if (pending != null) value?.Invoke(this, new FirebasePushNotificationResponseEventArgs(pending));
            }
            remove { lock (gate) opened -= value; }
        }

        internal void ClearToken() => Token = null;

        internal void Opened(IDictionary<string, object> data, bool keepIfNoSubscriber)
        {
            FirebasePushNotificationResponseEventHandler handler;
            lock (gate)
            {
                handler = opened;
                if (handler == null) { if (keepIfNoSubscriber) pendingOpened = data; return; }
            }
            handler(this, new FirebasePushNotificationResponseEventArgs(data));
        }

        public void RaiseTokenRefresh(string token)
        {
            Token = token;
            OnTokenRefresh?.Invoke(this, new FirebasePushNotificationTokenEventArgs(token));
        }

        public void RaiseNotificationReceived(IDictionary<string, object> data)
        {
            OnNotificationReceived?.Invoke(this, new FirebasePushNotificationDataEventArgs(data ?? new Dictionary<string, object>()));
        }

        public Intent TapIntent(IDictionary<string, object> data)
        {
            var intent = new Intent();
            var keys = new List<string>();
            if (data != null)
                foreach (var kv in data)
                {
                    keys.Add(kv.Key);
                    intent.PutExtra(kv.Key, kv.Value?.ToString());
                }
            return intent.PutExtra(FirebasePushNotificationManager.DataKeysExtra, string.Join("\n", keys));
        }
    }
}

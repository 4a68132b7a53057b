// Stand-in for Plugin.LocalNotification: the device's local-notification service; keeps what is shown and raises a tap from the intent Android delivers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Android.Content;
using Plugin.LocalNotification.AndroidOption;

namespace Plugin.LocalNotification
{
    public class NotificationRequest
    {
        public int NotificationId { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string ReturningData { get; set; }
        public bool Silent { get; set; }
        public AndroidOptions Android { get; set; } = new AndroidOptions();
    }

    public class NotificationEventArgs : EventArgs
    {
        public NotificationRequest Request { get; set; }
    }

    public delegate void NotificationTappedEventHandler(NotificationEventArgs e);

    public class NotificationCenter
    {
        /// <summary>Intent extra under which a tapped notification's id comes back to the activity.</summary>
        public const string ReturnRequest = "Plugin.LocalNotification.RETURN_REQUEST";

        public static NotificationCenter Current { get; } = new NotificationCenter();

        readonly List<NotificationRequest> shown = new List<NotificationRequest>();

        /// <summary>Notifications shown on the device, in order.</summary>
        public IReadOnlyList<NotificationRequest> Shown { get { lock (shown) return shown.ToArray(); } }

        static readonly Dictionary<string, NotificationChannelRequest> channels = new Dictionary<string, NotificationChannelRequest>();

        /// <summary>Notification channels created on the device, by id.</summary>
        public static IReadOnlyDictionary<string, NotificationChannelRequest> Channels { get { lock (channels) return new Dictionary<string, NotificationChannelRequest>(channels); } }

        public event NotificationTappedEventHandler NotificationTapped;

        /// <summary>Creates the channel; one with the same id takes the new name, as on Android.</summary>
        public static bool CreateNotificationChannel(NotificationChannelRequest request)
        {
            if (request == null) throw new ArgumentNullException(nameof(request));
            lock (channels) channels[request.Id] = request;
            return true;
        }

        public Task<bool> Show(NotificationRequest request)
        {
            if (request == null) throw new ArgumentNullException(nameof(request));
            lock (shown) shown.Add(request);
            return Task.FromResult(true);
        }

        /// <summary>Driver: the intent Android delivers to the activity when the user taps this notification.</summary>
        public Intent TapIntent(NotificationRequest request)
        {
            if (request == null) throw new ArgumentNullException(nameof(request));
            return new Intent().PutExtra(ReturnRequest, request.NotificationId.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>Raises NotificationTapped when the intent carries the id of a shown notification
        /// (the latest shown with that id); returns whether it did.</summary>
        public static bool NotifyNotificationTapped(Intent intent)
        {
            if (intent == null || !intent.HasExtra(ReturnRequest)) return false;
            if (!int.TryParse(intent.GetStringExtra(ReturnRequest), NumberStyles.Integer, CultureInfo.InvariantCulture, out var id)) return false;
            var center = Current;
            NotificationRequest request;
            lock (center.shown) request = center.shown.FindLast(r => r.NotificationId == id);
            if (request == null) return false;
            center.NotificationTapped?.Invoke(new NotificationEventArgs { Request = request });
            return true;
        }
    }
}

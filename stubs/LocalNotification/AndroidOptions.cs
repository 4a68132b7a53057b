// Stand-in for Plugin.LocalNotification's Android options: icon, colour, light, vibration and channel of a notification, and a channel to create, kept as given.
namespace Plugin.LocalNotification.AndroidOption
{
    public class AndroidOptions
    {
        public AndroidIcon IconSmallName { get; set; }
        public AndroidColor Color { get; set; }
        public int? LedColor { get; set; }
        public long[] VibrationPattern { get; set; }
        public string ChannelId { get; set; }
    }

    public class AndroidIcon
    {
        public AndroidIcon(string resourceName) { ResourceName = resourceName; }
        public string ResourceName { get; }
    }

    public class AndroidColor
    {
        public AndroidColor(int argb) { Argb = argb; }
        public int Argb { get; }
    }

    public class NotificationChannelRequest
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }
}

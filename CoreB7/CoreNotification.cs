using Plugin.FirebasePushNotification;
using Plugin.LocalNotification;
using Xamarin.Forms;
using CoreB7.interfaces;

namespace CoreB7
{
    /// <summary>
    /// A repeating local notification of one type.
    /// </summary>
    public class viewmodelCoreNotification_Interval
    {
    }

    public static class CorePushStart
    {
        public static void Start_Android()
        {
        }
    }

    public static class CoreNotification_Center
    {
        public static void Init()
        {
            DependencyService.Get<INotification_Manager>()?.Check_All_Notification();
        }

        public static void Notification_Token_CoU(FirebasePushNotificationTokenEventArgs Token_Event)
        {
        }
    }

    public static class CoreNotification_Received
    {
        public static void Received(FirebasePushNotificationDataEventArgs Push_Event)
        {
        }
    }

    public static class CoreNotification_Open
    {
        public static void Delegate(NotificationEventArgs Tap_Event)
        {
        }
    }
}

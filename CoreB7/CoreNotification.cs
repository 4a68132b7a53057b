using System;
using System.Collections.Generic;
using Plugin.FirebasePushNotification;
using Plugin.LocalNotification;
using Plugin.LocalNotification.AndroidOption;
using Xamarin.Forms;
using CoreB7.config;
using CoreB7.debug;
using CoreB7.helper;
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
        /// <summary>
        /// The channel every notification of the app is shown in; the push service is started
        /// without its default channel.
        /// </summary>
        public static string Channel_Id = "General";

        public static void Start_Android()
        {
            CoreLog.debug("CorePushStart Start_Android", false);
            try
            {
                NotificationCenter.CreateNotificationChannel(new NotificationChannelRequest { Id = Channel_Id, Name = Translator.Instance["Push_Notification"] });
            }
            catch (Exception ex)
            {
                CoreExceptionHandler.SentryException(ex);
            }
        }
    }

    public static class CoreNotification_Center
    {
        public static void Init()
        {
            DependencyService.Get<INotification_Manager>()?.Check_All_Notification();
        }

        /// <summary>
        /// Keeps the device's new push token and hands it to the server sync (sent while signed in).
        /// </summary>
        public static void Notification_Token_CoU(FirebasePushNotificationTokenEventArgs Token_Event)
        {
            CoreLog.debug("CoreNotification_Center Notification_Token_CoU", false);
            try
            {
                CoreRun.Save<string>("Push_Token", Token_Event.Token);
                CoreUserSync.Send_Push_Token(Token_Event.Token);
            }
            catch (Exception ex)
            {
                CoreExceptionHandler.SentryException(ex);
            }
        }
    }

    /// <summary>
    /// Shows a received push message as a local notification, as the notification settings say.
    /// Data keys of a message: "title" and "body" (the texts shown), "page" (the menu id that a tap
    /// opens; without it the main page opens).
    /// </summary>
    public static class CoreNotification_Received
    {
        static readonly long[] Vibration_Pattern = { 0, 300, 200, 300 };
        static readonly object Notification_Id_Lock = new object();

        public static void Received(FirebasePushNotificationDataEventArgs Push_Event)
        {
            CoreLog.debug("CoreNotification_Received Received", false);
            try
            {
                if (!CoreRun.Get<bool>("Notification_Show_General"))
                {
                    CoreLog.debug("CoreNotification_Received Received notifications are off", false);
                    return;
                }
                NotificationRequest Request = new NotificationRequest
                {
                    NotificationId = Notification_Id_Next(),
                    Title = Data_Text(Push_Event.Data, "title"),
                    Description = Data_Text(Push_Event.Data, "body"),
                    ReturningData = Data_Text(Push_Event.Data, "page"),
                    Silent = CoreRun.Get<bool>("Notification_Silence")
                };
                Request.Android.ChannelId = CorePushStart.Channel_Id;
                Request.Android.IconSmallName = new AndroidIcon(CorePushConfig.Notification_Icon);
                Request.Android.Color = new AndroidColor(CorePushConfig.Notification_Color);
                if (CoreRun.Get<bool>("Notification_Vibrate"))
                {
                    Request.Android.VibrationPattern = Vibration_Pattern;
                }
                if (CoreRun.Get<bool>("Notification_LED"))
                {
                    Request.Android.LedColor = CorePushConfig.Notification_LED_Color;
                }
                NotificationCenter.Current.Show(Request);
            }
            catch (Exception ex)
            {
                CoreExceptionHandler.SentryException(ex);
            }
        }

        /// <summary>
        /// The next notification id; the last one is kept with the stored values, so a new process
        /// does not reuse an id still shown on the device.
        /// </summary>
        static int Notification_Id_Next()
        {
            lock (Notification_Id_Lock)
            {
                int Notification_Id = CoreRun.Get<int>("Notification_Id_Last") + 1;
                CoreRun.Save<int>("Notification_Id_Last", Notification_Id);
                return Notification_Id;
            }
        }

        static string Data_Text(IDictionary<string, object> Data, string Key)
        {
            return Data.TryGetValue(Key, out object Value) ? Value?.ToString() ?? "" : "";
        }
    }

    public static class CoreNotification_Open
    {
        /// <summary>
        /// A tapped notification opens the page its data names, else the main page.
        /// </summary>
        public static void Delegate(NotificationEventArgs Tap_Event)
        {
            string Page_Navigation_Name = Tap_Event.Request?.ReturningData;
            CoreLog.debug("CoreNotification_Open Delegate " + Page_Navigation_Name, false);
            CoreMenu.Navigate_To(String.IsNullOrEmpty(Page_Navigation_Name) ? "menu_home" : Page_Navigation_Name);
        }
    }
}

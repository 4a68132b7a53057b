/*
 * Process-level startup that runs before any activity is created, so push notification handling is
 * wired whenever the process is alive. It sets the configuration master and starts core push
 * support. It then initializes the Firebase push plugin and subscribes handlers for token refresh,
 * received push messages and taps on local notifications. These handlers forward each event to the
 * core notification classes.
 */
using System;
using Android.App;
using Android.OS;
using Android.Runtime;
using CoreB7;
using CoreB7.debug;
using Plugin.FirebasePushNotification;
using Plugin.LocalNotification;

namespace BMI_CAPP.Droid
{
    [Application]
    public class MainApplication : Android.App.Application
    {
        /// <summary>
        /// Xamarin.Android requires this constructor to create the managed instance for a JNI
        /// handle.
        /// </summary>
        public MainApplication(IntPtr handle, JniHandleOwnership transer) : base(handle, transer)
        {


        }

        public override void OnCreate()
        {
            CorePerformance.Track("MainApplication OnCreate", true);

            base.OnCreate();

            Config.OverwriteMaster(CoreDevice.Android);

            CorePerformance.Track("MainApplication OnCreate CrossFirebasePushNotification", true);
            try
            {
                CorePushStart.Start_Android();
                CorePerformance.Track("MainApplication OnCreate FirebasePushNotificationManager.Initialize", true);
                FirebasePushNotificationManager.Initialize(this, false, false, true);
                CorePerformance.Track("MainApplication OnCreate FirebasePushNotificationManager.Initialize", false);
                CrossFirebasePushNotification.Current.OnTokenRefresh += (s, p) =>
                {
                    // Handlers can fire while the core runtime has not started, because only
                    // MainActivity constructs it, so the configuration master is set again before
                    // core code uses it.
                    if (!CoreRun.Started) Config.OverwriteMaster(CoreDevice.Android);
                    CoreNotification_Center.Notification_Token_CoU(p);
                };
                NotificationCenter.Current.NotificationTapped += e => { CoreNotification_Open.Delegate(e); };
                CrossFirebasePushNotification.Current.OnNotificationReceived += (s, p) =>
                {
                    if (!CoreRun.Started) Config.OverwriteMaster(CoreDevice.Android);
                    CoreNotification_Received.Received(p);
                };
            }
            catch (Exception ex)
            {
                // A failure here is reported and startup continues, but the handlers after the
                // failing call stay unsubscribed.
                CoreExceptionHandler.SentryException(ex, true);
            }
            CorePerformance.Track("MainApplication OnCreate CrossFirebasePushNotification", false);

            CorePerformance.Track("MainApplication OnCreate", false);

        }
    }
}

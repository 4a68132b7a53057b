/*
 * Single-task launcher activity that boots the app. It starts the core runtime, initializes
 * Xamarin.Essentials, Forms and the UI plugins, and hooks the global exception handlers. It then
 * loads the Forms App and hands the launch intent to the push plugin. Each startup step is wrapped
 * in paired CorePerformance.Track start/stop calls, and an exception anywhere in that sequence is
 * reported through CoreExceptionHandler instead of crashing the activity. Later intents,
 * permission results, activity results and back presses are forwarded to Essentials, the
 * notification plugins and the core layer.
 */
using System;

using Android.App;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Xamarin.Essentials;
using Xamarin.Forms;
using Plugin.LocalNotification;
using Plugin.FirebasePushNotification;
using CoreB7;
using CoreB7.debug;

namespace BMI_CAPP.Droid 
{
    [Activity(Icon = "@mipmap/bmi_launcher", Theme = "@style/MainTheme", MainLauncher = true, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize, LaunchMode = LaunchMode.SingleTask)]
    public class MainActivity : Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            CorePerformance.Track("MainActivity OnCreate", true);
            // Both layouts are assigned before base.OnCreate and are passed again to Iconize
            // below, so Forms and Iconize use the same toolbar and tab bar.
            TabLayoutResource = Resource.Layout.Tabbar;
            ToolbarResource = Resource.Layout.Toolbar;

            base.OnCreate(savedInstanceState);

            try
            {
                CorePerformance.Track("MainActivity OnCreate CoreB7", true);
                Config.OverwriteMaster(CoreDevice.Android);
                // The core runtime is constructed only when it has not started, so recreating the
                // activity within the same process does not start a second instance.
                if (!CoreRun.Started) new CoreRun();
                CorePerformance.Track("MainActivity OnCreate CoreB7", false);

                CorePerformance.Track("MainActivity OnCreate Essentials", true);
                Xamarin.Essentials.Platform.Init(this, savedInstanceState);
                CorePerformance.Track("MainActivity OnCreate Essentials", false);

                CorePerformance.Track("MainActivity OnCreate Forms", true);
                // Flags must be set before Forms.Init to take effect; this one enables the
                // experimental Brush API.
                Forms.SetFlags(new string[] { "Brush_Experimental" });
                Forms.Init(this, savedInstanceState);
                CorePerformance.Track("MainActivity OnCreate Forms", false);

                CorePerformance.Track("MainActivity OnCreate Iconize", true);
                Plugin.Iconize.Iconize.Init(ToolbarResource, TabLayoutResource);
                CorePerformance.Track("MainActivity OnCreate Iconize", false);

                CorePerformance.Track("MainActivity OnCreate Forms9Patch", true);
                Forms9Patch.Droid.Settings.Initialize(this);
                CorePerformance.Track("MainActivity OnCreate Forms9Patch", false);

                // Registered before LoadApplication so exceptions during app startup are reported
                // too; once per process, as a new activity in the same process comes here again.
                AppDomain.CurrentDomain.UnhandledException -= CoreExceptionHandler.CurrentDomainOnUnhandledException;
                AppDomain.CurrentDomain.UnhandledException += CoreExceptionHandler.CurrentDomainOnUnhandledException;
                System.Threading.Tasks.TaskScheduler.UnobservedTaskException -= CoreExceptionHandler.TaskSchedulerOnUnobservedTaskException;
                System.Threading.Tasks.TaskScheduler.UnobservedTaskException += CoreExceptionHandler.TaskSchedulerOnUnobservedTaskException;
                            
                CoreAdsHelper.Start();

                CorePerformance.Track("MainActivity OnCreate LoadApplication", true);
                // Runs only after Forms and the plugins are initialized, because Forms.Init has to
                // precede LoadApplication.
                LoadApplication(new App());
                CorePerformance.Track("MainActivity OnCreate LoadApplication", false);

                CorePerformance.Track("MainActivity OnCreate FirebasePushNotificationManager.ProcessIntent", true);
                // Handles the intent that started the activity, so a notification that launched
                // the app is processed once the App exists.
                FirebasePushNotificationManager.ProcessIntent(this, Intent, true);
                CorePerformance.Track("MainActivity OnCreate FirebasePushNotificationManager.ProcessIntent", false);
            }
            catch (Exception ex)
            {
                // A failure in any step skips the rest of the sequence. For example, an exception
                // in Forms.Init leaves LoadApplication unrun, but the timers below are still
                // closed.
                CoreExceptionHandler.SentryException(ex, true);
            }

            // Closes the outer OnCreate timer and the full-application timer, then finishes
            // performance tracking.
            CorePerformance.Track("MainActivity OnCreate", false);
            CorePerformance.Track("Full Application", false);
            CorePerformance.Performance_Complete();
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            // Essentials needs these results to complete the permission requests it started.
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        protected override void OnNewIntent(Android.Content.Intent intent)
        {
            base.OnNewIntent(intent);
            try
            {
                // Because the activity is SingleTask, a notification tap while it already exists
                // arrives here rather than in OnCreate, so the intent goes to both the local and
                // the push notification plugins.
                NotificationCenter.NotifyNotificationTapped(intent);
                FirebasePushNotificationManager.ProcessIntent(this, intent, true);
            }
            catch (Exception ex)
            {
                CoreExceptionHandler.SentryException(ex, true);
            }
        }

        public override void OnBackPressed()
        {
            // base.OnBackPressed is passed as a callback, which lets the core layer decide whether
            // the default back behavior runs.
            CoreLayer.SendBackPressed(base.OnBackPressed);
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Android.Content.Intent intent)
        {
            CoreLog.debug($"MainActivity OnActivityResult {requestCode} resultCode {resultCode}", false);
            base.OnActivityResult(requestCode, resultCode, intent);
            // Forwards the result to the ZX platform helper after base handling, so that helper
            // receives the results of activities it started.
            CoreB7.ZXPlatform.Droid.Droid.OnActivityResult(requestCode, resultCode, intent);
        }
    }
}

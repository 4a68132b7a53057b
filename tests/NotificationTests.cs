/*
 * Tests the push-notification path against simulated Firebase and local-notification plugins: a
 * token refresh must be stored, a received push must be shown with styling taken from the
 * notification settings, and tapping it must open a page. Each test calls AppDriver.Start, raises
 * plugin events, and reads NotificationCenter.Current.Shown through Receive. Tests take Last
 * because one push can yield several identical notifications. The settings test flips switches on
 * the notification settings page before a push. The id test restarts on the same data folder and
 * compares notification ids from before and after.
 */
using System.Collections.Generic;
using System.Linq;
using AiForms.Renderers;
using BMI_CAPP.ic_page;
using CoreB7;
using Plugin.FirebasePushNotification;
using Plugin.LocalNotification;
using Xunit;

namespace BMI.Tests
{
    public class NotificationTests
    {
        /// <summary>
        /// A push message arrives; returns the notifications it showed (MainApplication.OnCreate of
        /// earlier starts in this process may have subscribed again, so each shows the same).
        /// </summary>
        static List<NotificationRequest> Receive(Dictionary<string, object> Data)
        {
            // Count of notifications already shown, so Skip(Before) returns only what this push
            // produced: one or more, or an empty list when the push is suppressed.
            int Before = NotificationCenter.Current.Shown.Count;
            CrossFirebasePushNotification.Current.RaiseNotificationReceived(Data);
            return NotificationCenter.Current.Shown.Skip(Before).ToList();
        }

        [Fact]
        public void Token_is_stored_push_shows_notification_and_tap_opens_its_page()
        {
            AppDriver.Start();
            CrossFirebasePushNotification.Current.RaiseTokenRefresh("token-1");
            // The refreshed token must be stored under "Push_Token" in the app's run data.
            Assert.Equal("token-1", CoreRun.Get<string>("Push_Token"));

            // The "page" entry names a menu id; the tap below must open that page.
            var Shown = Receive(new Dictionary<string, object> { { "title", "Weigh in" }, { "body", "Time to save your BMI" }, { "page", "menu_bmi_history" } }).Last();
            // The tuple checks all three fields at once; Silent is false because the settings are
            // untouched after Start.
            Assert.Equal(("Weigh in", "Time to save your BMI", false), (Shown.Title, Shown.Description, Shown.Silent));
            Assert.Equal("notification_icon", Shown.Android.IconSmallName.ResourceName);
            Assert.Equal(System.Drawing.Color.Green.ToArgb(), Shown.Android.Color.Argb);
            Assert.Equal(System.Drawing.Color.Green.ToArgb(), Shown.Android.LedColor);
            Assert.NotEmpty(Shown.Android.VibrationPattern);
            // The channel the notification uses must already be registered in
            // NotificationCenter.Channels.
            Assert.True(NotificationCenter.Channels.ContainsKey(Shown.Android.ChannelId));

            // A tap is simulated by delivering the notification's tap intent to the activity as a
            // new intent.
            AppDriver.Activity.PerformNewIntent(NotificationCenter.Current.TapIntent(Shown));
            Assert.IsType<pageBMIHistory>(AppDriver.Current_Page);

            // Without a page the tap brings back the main page.
            var Plain = Receive(new Dictionary<string, object> { { "title", "Hello" } }).Last();
            AppDriver.Activity.PerformNewIntent(NotificationCenter.Current.TapIntent(Plain));
            Assert.IsType<pageMain>(AppDriver.Current_Page);
        }

        [Fact]
        public void Notification_settings_change_what_is_shown()
        {
            AppDriver.Start();
            var Page = AppDriver.Open<pageSettingsNotification>("menu_notification");
            // The cells are the whole section that holds the Notification_Silence switch, so the
            // indexes below follow that section's cell order.
            var Cells = ((Section)AppDriver.View<SwitchCell>(Page, "Notification_Silence").Parent).Cells.Cast<SwitchCell>().ToList();
            Cells[1].On = true;  // silent
            Cells[2].On = false; // vibration
            Cells[3].On = false; // light

            var Shown = Receive(new Dictionary<string, object> { { "title", "Quiet" } }).Last();
            Assert.True(Shown.Silent);
            // Null means vibration and LED were left unset, not set to an empty value.
            Assert.Null(Shown.Android.VibrationPattern);
            Assert.Null(Shown.Android.LedColor);

            Cells[0].On = false; // push notifications off
            // With push off the push shows nothing, so Last would throw; the empty list itself is
            // asserted.
            Assert.Empty(Receive(new Dictionary<string, object> { { "title", "Hidden" } }));
        }

        [Fact]
        public void A_push_in_a_new_process_gets_a_notification_id_not_used_before()
        {
            // Start returns the data folder. Passing it back on a later call restarts the app on
            // the same stored data.
            string Data_Folder = AppDriver.Start();
            var Before = Receive(new Dictionary<string, object> { { "title", "First" } }).Concat(Receive(new Dictionary<string, object> { { "title", "Second" } })).Select(Shown => Shown.NotificationId).ToList();
            AppDriver.Start(Data_Folder);
            // The third id must differ from both earlier ones, so the id source must carry over a
            // restart on the same folder.
            Assert.DoesNotContain(Receive(new Dictionary<string, object> { { "title", "Third" } }).Last().NotificationId, Before);
        }
    }
}

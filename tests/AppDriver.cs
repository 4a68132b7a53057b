// Test helper: plays Android and the person using the phone — starts the app on a data folder, shows
// pages through the menu, presses buttons and answers dialogs.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.Runtime;
using BMI_CAPP.Droid;
using CoreB7;
using CoreB7.helper;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace BMI.Tests
{
    public static class AppDriver
    {
        public static MainActivity Activity { get; private set; }

        /// <summary>
        /// The phone's language is English, whatever the machine running the tests uses.
        /// </summary>
        static AppDriver()
        {
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = new CultureInfo("en-US");
            CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.CurrentUICulture = new CultureInfo("en-US");
        }

        /// <summary>
        /// Starts the app as Android does after the process starts: the application, then the
        /// activity. Without a folder, a new empty data folder is used.
        /// </summary>
        public static string Start(string Data_Folder = null)
        {
            Data_Folder ??= Path.Combine(Path.GetTempPath(), "bmi_test_" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("BMI_DATA_DIR", Data_Folder);
            // A new process: nothing is started, the services hold no handlers of the one before, and
            // the notifications' counters start again.
            CoreRun.Started = false;
            Host.Alerts.Clear();
            Forget_Handlers(Plugin.FirebasePushNotification.CrossFirebasePushNotification.Current);
            Forget_Handlers(Plugin.LocalNotification.NotificationCenter.Current);
            Forget_Handlers(BMI_CAPP.ic_pagemodel.Pagemodel_Holder.Pagemodel_Global_Instance);
            foreach (FieldInfo Field in typeof(CoreNotification_Received).GetFields(BindingFlags.Static | BindingFlags.NonPublic).Where(Field => !Field.IsInitOnly))
            {
                Field.SetValue(null, Activator.CreateInstance(Field.FieldType));
            }
            new MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer).OnCreate();
            // The home screen's launcher opens the activity marked MainLauncher.
            Activity = (MainActivity)Activator.CreateInstance(typeof(MainActivity).Assembly.GetTypes().Single(Type => Type.GetCustomAttribute<Android.App.ActivityAttribute>()?.MainLauncher == true));
            Activity.PerformCreate(null);
            return Data_Folder;
        }

        static void Forget_Handlers(object Service)
        {
            foreach (FieldInfo Field in Service.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
            {
                if (typeof(Delegate).IsAssignableFrom(Field.FieldType))
                {
                    Field.SetValue(Service, null);
                }
            }
        }

        public static Page Current_Page => CoreAlert.Current_Page();

        /// <summary>
        /// Opens a menu entry, as a tap on it in the side menu does.
        /// </summary>
        public static T Open<T>(string Menu_Id) where T : Page
        {
            CoreMenu.Navigate_To(Menu_Id);
            return (T)Current_Page;
        }

        /// <summary>
        /// A view of a page by its x:Name.
        /// </summary>
        public static T View<T>(object Page, string Name)
        {
            return (T)Page.GetType().GetField(Name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(Page);
        }

        public static void Click(object Page, string Button_Name)
        {
            View<ButtonWithBusyIndicator>(Page, Button_Name).Click();
        }

        /// <summary>
        /// Answers the open dialog and returns its message.
        /// </summary>
        public static string Answer(bool Yes)
        {
            string Message = Host.Alerts[0].Message;
            Host.Answer(Yes);
            return Message;
        }
    }
}

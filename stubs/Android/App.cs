// Stands for Android.App of Mono.Android: the application and activity that Android creates and calls.
using System;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;

namespace Android.App
{
    public enum Result { Canceled = 0, Ok = -1, FirstUser = 1 }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Icon { get; set; }
        public string Theme { get; set; }
        /// <summary>The activity the home screen's launcher opens.</summary>
        public bool MainLauncher { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
        public LaunchMode LaunchMode { get; set; }
    }

    public class Application : Context
    {
        public Application(IntPtr javaReference, JniHandleOwnership transfer) { }

        public virtual void OnCreate() { }
    }

    /// <summary>
    /// The Perform* methods are what Android's ActivityThread does: they call the protected lifecycle methods.
    /// </summary>
    public class Activity : Context
    {
        /// <summary>The intent that started the activity (a launcher start has an empty one).</summary>
        public Intent Intent { get; set; } = new Intent();

        /// <summary>How often Android's own back ran (the base OnBackPressed); Android then finishes the activity.</summary>
        public int BackPressedByAndroid { get; private set; }

        public bool IsFinishing { get; private set; }

        public void PerformCreate(Bundle savedInstanceState) => OnCreate(savedInstanceState);
        public void PerformNewIntent(Intent intent) => OnNewIntent(intent);
        public void PerformPause() => OnPause();
        public void PerformResume() => OnResume();

        /// <summary>The back key: the views take it first (an open drawer closes), otherwise OnBackPressed runs.</summary>
        public void PerformBackPressed()
        {
            if (!DispatchBackToViews()) OnBackPressed();
        }

        protected virtual bool DispatchBackToViews() => false;

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnNewIntent(Intent intent) { }
        protected virtual void OnPause() { }
        protected virtual void OnResume() { }
        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) { }

        public virtual void OnBackPressed()
        {
            BackPressedByAndroid++;
            IsFinishing = true;
        }
    }
}

// Stand-in for Xamarin.Essentials.Platform (Android): keeps the activity it was started with; permission results are taken plainly.
using Android.App;
using Android.Content.PM;
using Android.OS;

namespace Xamarin.Essentials
{
    public static class Platform
    {
        /// <summary>The activity given to Init, or null before it.</summary>
        public static Activity CurrentActivity { get; private set; }

        public static void Init(Activity activity, Bundle bundle)
        {
            CurrentActivity = activity;
        }

        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }
    }

    /// <summary>Named by the app's `using static Xamarin.Essentials.Permissions;`; no member of it is used.</summary>
    public static partial class Permissions
    {
    }
}

// Stand-in for Forms9Patch.Droid.Settings: Android start-up of Forms9Patch; keeps the activity it was given.
using Android.App;

namespace Forms9Patch.Droid
{
    public static class Settings
    {
        /// <summary>The activity given to Initialize, or null before it.</summary>
        public static Activity Activity { get; private set; }

        public static void Initialize(Activity activity)
        {
            Activity = activity;
        }
    }
}

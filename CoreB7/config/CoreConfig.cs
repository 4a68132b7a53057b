/*
 * Static settings with defaults, assigned by the project once at start-up and read by the core,
 * grouped by area: general, user sync, ads, push and billing. Most strings start empty and stay
 * empty unless the project sets them. Fields without an initializer, such as APP_Version and the
 * notification colours, start at 0. CoreUserSync, Translator and the other core classes read these
 * fields directly, so assign them before those classes run.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Resources;

namespace CoreB7.config
{
    /// <summary>
    /// Settings the project hands to the core once per process (see the app's Config.OverwriteMaster).
    /// </summary>
    public static class CoreConfig
    {
        public static bool Config_Is_Overwriten = false;
        public static int Operation_System = 0;
        public static int APP_Version;
        public static string Sentry_DSN = "";
        public static string Play_Store_Name = "";
        public static string APP_Store_Name = "";
        public static string APP_Website_Download_Url = "";
        public static string App_Icon = "";
        public static string Facebook_ID = "";
        public static string Facebook_Page_Url = "";
        public static string Project_Url = "";
        public static string Project_Contact_Mail = "";
        public static string Project_Impress_Url = "";
        /// <summary>
        /// Used as the server address only when the BMI_API_URL environment variable is empty or
        /// unset.
        /// </summary>
        public static string API_URL = "";
        public static string API_URL_Hash = "";
        public static string Language_Fallback = "en";
        public static Dictionary<string, string> Language_Possible = new Dictionary<string, string>();
        public static int Cache_Version_Now = 1;
        public static Dictionary<string, dynamic> App_Cache_Default = new Dictionary<string, dynamic>();
        public static Assembly Project_Assembly;
        /// <summary>
        /// Translator reads this with a null-conditional, so while it is null only the core's own
        /// resources are searched; the resource manager is built on its first lookup.
        /// </summary>
        public static Lazy<ResourceManager> ResourceManagerProject;
        public static string Project = "";
        public static string Release_App_Hash = "";
    }

    public static class CoreUserConfig
    {
        public static string User_Condition_Url = "";
        public static bool User_Newsletter_Show = false;
        /// <summary>
        /// Maps each synced setting's key to the type it is read with through CoreRun.Get. Settings
        /// the server sends back are stored only if their key is listed here, so an empty map sends
        /// and accepts no settings.
        /// </summary>
        public static Dictionary<string, Type> User_App_Cache_Sync_Possible = new Dictionary<string, Type>();
        public static List<string> Table_List_Sync_Possible = new List<string>();
    }

    public static class CoreAdsConfig
    {
        public static string Admob_Banner_AdUnitId_Android = "";
        public static string Admob_Interstitial_AdUnitId_Android = "";
        public static string Admob_Banner_AdUnitId_iOS = "";
        public static string Admob_Interstitial_AdUnitId_iOS = "";
        public static string InternalAds_Banner_Placement_ID_Android = "";
        public static string InternalAds_Interstitial_Placement_ID_Android = "";
        public static string InternalAds_Banner_Placement_ID_iOS = "";
        public static string InternalAds_Interstitial_Placement_ID_iOS = "";
    }

    public static class CorePushConfig
    {
        public static int App_Notification_List_Version_Now = 1;
        public static string Notification_Icon = "";
        public static int Notification_Color;
        public static int Notification_LED_Color;
    }

    public static class CoreBillingConfig
    {
        public static List<string> No_Ads_Billing_ID_List = new List<string>();
    }
}

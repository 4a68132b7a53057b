/*
 * Sets the app's shared settings once per process by writing static fields on the CoreB7 config
 * classes (CoreConfig, CoreDB, CoreUserConfig, CoreAdsConfig, CorePushConfig, CoreBillingConfig).
 * These cover the platform, version numbers, service identifiers, supported languages, cache
 * defaults, the resource manager, database tables, sync lists, ad placements, notification styling
 * and billing IDs. CoreConfig.Config_Is_Overwriten guards the whole block, so only the first call
 * assigns anything and later calls just log. Other code reading these static fields sees them only
 * once this method has run.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Resources;
using BMI_CAPP.Resources;
using CoreB7;
using CoreB7.config;
using CoreB7.debug;
using Xamarin.Forms;

namespace BMI_CAPP
{
	public class Config
	{
		/// <summary>
		/// Operation_System 0 means "detect from the Xamarin.Forms runtime platform"; any other
		/// value is stored unchanged, which lets a caller force a platform code.
		/// </summary>
		public static void OverwriteMaster(int Operation_System = 0)
		{
			CoreLog.debug("Config Overwrite Master Config_Is_Overwriten " + CoreConfig.Config_Is_Overwriten,
				false);

			// The flag is set before any other assignment, so if something below throws, later
			// calls still skip the block and do not retry.
			if (!CoreConfig.Config_Is_Overwriten)
			{
				CoreConfig.Config_Is_Overwriten = true;
				// With 0 on a platform that is neither "Android" nor "iOS", neither branch runs
				// and CoreConfig.Operation_System keeps whatever value it already held.
				if (Operation_System == 0)
				{
					if (Device.RuntimePlatform == "Android")
					{
						CoreConfig.Operation_System = CoreDevice.Android;
					}

					if (Device.RuntimePlatform == "iOS")
					{
						CoreConfig.Operation_System = CoreDevice.iOS;
					}
				}
				else
				{
					CoreConfig.Operation_System = Operation_System;
				}

				CoreLog.debug("Operation_System " + CoreConfig.Operation_System,
					false);

				CoreConfig.APP_Version = 1046;
				CoreConfig.Sentry_DSN = "YOUR_SENTRY_DSN";
				CoreConfig.Play_Store_Name = "YOUR_PLAY_STORE_PACKAGE";
				CoreConfig.APP_Store_Name = "YOUR_APP_STORE_ID";
				CoreConfig.APP_Website_Download_Url = "https://www.bodyindex.example/";
				CoreConfig.App_Icon = "bmi_launcher_icon.png";
				CoreConfig.Facebook_ID = "YOUR_FACEBOOK_APP_ID";
				CoreConfig.Facebook_Page_Url = "https://www.facebook.com/examplepage/";
				CoreConfig.Project_Url = "https://www.bodyindex.example/";
				CoreConfig.Project_Contact_Mail = "contact@bodyindex.example";
				CoreConfig.Project_Impress_Url = "https://www.bodyindex.example/de/contact.html";
				CoreConfig.API_URL = "https://api.bodyindex.example/1.0/";
				CoreConfig.API_URL_Hash = "YOUR_API_URL_HASH";
				// The fallback code is also a key in Language_Possible, so falling back always
				// lands on a listed language.
				CoreConfig.Language_Fallback = "en";
				// Keys are two-letter language codes mapped to display names from CoreLanguage;
				// adding a key that is already listed makes this collection initializer throw
				// ArgumentException at runtime.
				CoreConfig.Language_Possible = new Dictionary<string, string>()
				{
					{ "af", CoreLanguage.Lang_Name_af },
					{ "am", CoreLanguage.Lang_Name_am },
					{ "ar", CoreLanguage.Lang_Name_ar },
					{ "az", CoreLanguage.Lang_Name_az },
					{ "be", CoreLanguage.Lang_Name_be },
					{ "bg", CoreLanguage.Lang_Name_bg },
					{ "bn", CoreLanguage.Lang_Name_bn },
					{ "bs", CoreLanguage.Lang_Name_bs },
					{ "ca", CoreLanguage.Lang_Name_ca },
					{ "cs", CoreLanguage.Lang_Name_cs },
					{ "da", CoreLanguage.Lang_Name_da },
					{ "de", CoreLanguage.Lang_Name_de },
					{ "el", CoreLanguage.Lang_Name_el },
					{ "en", CoreLanguage.Lang_Name_en },
					{ "es", CoreLanguage.Lang_Name_es },
					{ "et", CoreLanguage.Lang_Name_et },
					{ "eu", CoreLanguage.Lang_Name_eu },
					{ "fi", CoreLanguage.Lang_Name_fi },
					{ "fr", CoreLanguage.Lang_Name_fr },
					{ "ga", CoreLanguage.Lang_Name_ga },
					{ "gd", CoreLanguage.Lang_Name_gd },
					{ "gl", CoreLanguage.Lang_Name_gl },
					{ "gu", CoreLanguage.Lang_Name_gu },
					{ "ha", CoreLanguage.Lang_Name_ha },
					{ "he", CoreLanguage.Lang_Name_he },
					{ "hi", CoreLanguage.Lang_Name_hi },
					{ "hr", CoreLanguage.Lang_Name_hr },
					{ "hu", CoreLanguage.Lang_Name_hu },
					{ "hy", CoreLanguage.Lang_Name_hy },
					{ "id", CoreLanguage.Lang_Name_id },
					{ "is", CoreLanguage.Lang_Name_is },
					{ "it", CoreLanguage.Lang_Name_it },
					{ "ja", CoreLanguage.Lang_Name_ja },
					{ "ka", CoreLanguage.Lang_Name_ka },
					{ "kk", CoreLanguage.Lang_Name_kk },
					{ "km", CoreLanguage.Lang_Name_km },
					{ "kn", CoreLanguage.Lang_Name_kn },
					{ "ko", CoreLanguage.Lang_Name_ko },
					{ "ky", CoreLanguage.Lang_Name_ky },
					{ "lo", CoreLanguage.Lang_Name_lo },
					{ "lt", CoreLanguage.Lang_Name_lt },
					{ "lv", CoreLanguage.Lang_Name_lv },
					{ "mk", CoreLanguage.Lang_Name_mk },
					{ "ml", CoreLanguage.Lang_Name_ml },
					{ "mn", CoreLanguage.Lang_Name_mn },
					{ "mr", CoreLanguage.Lang_Name_mr },
					{ "ms", CoreLanguage.Lang_Name_ms },
					{ "mt", CoreLanguage.Lang_Name_mt },
					{ "my", CoreLanguage.Lang_Name_my },
					{ "ne", CoreLanguage.Lang_Name_ne },
					{ "nl", CoreLanguage.Lang_Name_nl },
					{ "no", CoreLanguage.Lang_Name_no },
					{ "pa", CoreLanguage.Lang_Name_pa },
					{ "pl", CoreLanguage.Lang_Name_pl },
					{ "pt", CoreLanguage.Lang_Name_pt },
					{ "ro", CoreLanguage.Lang_Name_ro },
					{ "ru", CoreLanguage.Lang_Name_ru },
					{ "si", CoreLanguage.Lang_Name_si },
					{ "sk", CoreLanguage.Lang_Name_sk },
					{ "sl", CoreLanguage.Lang_Name_sl },
					{ "sq", CoreLanguage.Lang_Name_sq },
					{ "sr", CoreLanguage.Lang_Name_sr },
					{ "sv", CoreLanguage.Lang_Name_sv },
					{ "sw", CoreLanguage.Lang_Name_sw },
					{ "ta", CoreLanguage.Lang_Name_ta },
					{ "te", CoreLanguage.Lang_Name_te },
					{ "th", CoreLanguage.Lang_Name_th },
					{ "tr", CoreLanguage.Lang_Name_tr },
					{ "uk", CoreLanguage.Lang_Name_uk },
					{ "ur", CoreLanguage.Lang_Name_ur },
					{ "vi", CoreLanguage.Lang_Name_vi },
					{ "zh", CoreLanguage.Lang_Name_zh },
					{ "zu", CoreLanguage.Lang_Name_zu }
				};
				CoreConfig.Cache_Version_Now = 6;
				// Values are dynamic and of mixed types (bool, int, string). Language_Selected is
				// read from the current culture once, when this runs; a German device culture, for
				// example, yields "de".
				CoreConfig.App_Cache_Default = new Dictionary<string, dynamic>()
				{
					{ "Ads_Allowed_Show", true },
					{ "Notification_Show_General", true },
					{ "Mobile_Device_ID", 0 },
					{ "Mobile_Device_Language", "EN" },
					{ "Mobile_Device_Allowed_Commercial", true },
					{ "Notification_Silence", false },
					{ "Notification_Vibrate", true },
					{ "Notification_LED", true },
					{ "Language_Selected", System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName },
					{ "BMIStatsSelectedField", "UserBMI" }
				};
				// GetExecutingAssembly returns the assembly holding this code, so resources and
				// types are looked up in this project.
				CoreConfig.Project_Assembly = Assembly.GetExecutingAssembly();

				// Lazy postpones building the ResourceManager until the first .Value read. The
				// base name must match the embedded AppResources resource name, and the lambda
				// reads Project_Assembly at that later moment.
				CoreConfig.ResourceManagerProject = new System.Lazy<ResourceManager>(() =>
				{
					return new ResourceManager("BMI_CAPP.Resources.AppResources",
						CoreConfig.Project_Assembly);
				});

				CoreDB.DB_Connection_Run_In_Task = false;
				CoreDB.DB_Name = "bmicalc.db3";
				CoreDB.DB_Version_Now = 18;
				// Keys are table names and values are the ic_db row types that back them.
				CoreDB.App_Databases = new Dictionary<string, Type>()
				{
					{ "bmi_history", typeof(ic_db.table_bmi_history) },
					{ "person_list", typeof(ic_db.table_person_list) }
				};
				CoreDB.App_Databases_Prefilled = new List<string>() { };
				CoreUserConfig.User_Condition_Url = "https://www.bodyindex.example/de/privacy.html";
				CoreUserConfig.User_Newsletter_Show = true;
				// Names the cache keys that may be synced and their types. Each type matches its
				// default value in App_Cache_Default; Mobile_Device_ID and Mobile_Device_Language
				// have defaults but are not listed here.
				CoreUserConfig.User_App_Cache_Sync_Possible = new Dictionary<string, Type>()
				{
					{ "Ads_Allowed_Show", typeof(bool) },
					{ "Notification_Show_General", typeof(bool) },
					{ "BMIStatsSelectedField", typeof(string) },
					{ "Mobile_Device_Allowed_Commercial", typeof(bool) },
					{ "Notification_Silence", typeof(bool) },
					{ "Notification_Vibrate", typeof(bool) },
					{ "Notification_LED", typeof(bool) },
					{ "Language_Selected", typeof(string) }
				};
				// Both names are keys of CoreDB.App_Databases, so each synced table is one of the
				// registered tables.
				CoreUserConfig.Table_List_Sync_Possible = new List<string>()
				{
					"person_list", "bmi_history"
				};
				// Android and iOS each get their own unit and placement IDs, set as separate
				// fields below.
				CoreAdsConfig.Admob_Banner_AdUnitId_Android = "YOUR_ADMOB_BANNER_ADUNIT_ID_ANDROID";
				CoreAdsConfig.Admob_Interstitial_AdUnitId_Android = "YOUR_ADMOB_INTERSTITIAL_ADUNIT_ID_ANDROID";
				CoreAdsConfig.Admob_Banner_AdUnitId_iOS = "YOUR_ADMOB_BANNER_ADUNIT_ID_IOS";
				CoreAdsConfig.Admob_Interstitial_AdUnitId_iOS = "YOUR_ADMOB_INTERSTITIAL_ADUNIT_ID_IOS";

				CoreAdsConfig.InternalAds_Banner_Placement_ID_Android = "YOUR_INTERNALADS_BANNER_PLACEMENT_ID_ANDROID";
				CoreAdsConfig.InternalAds_Interstitial_Placement_ID_Android = "YOUR_INTERNALADS_INTERSTITIAL_PLACEMENT_ID_ANDROID";

				CoreAdsConfig.InternalAds_Banner_Placement_ID_iOS = "YOUR_INTERNALADS_BANNER_PLACEMENT_ID_IOS";
				CoreAdsConfig.InternalAds_Interstitial_Placement_ID_iOS = "YOUR_INTERNALADS_INTERSTITIAL_PLACEMENT_ID_IOS";

				CorePushConfig.App_Notification_List_Version_Now = 1;
				CorePushConfig.Notification_Icon = "notification_icon";
				// ToArgb packs alpha, red, green and blue into one int; Color.Green is opaque
				// (0,128,0), which gives 0xFF008000.
				CorePushConfig.Notification_Color = System.Drawing.Color.Green.ToArgb();
				CorePushConfig.Notification_LED_Color = System.Drawing.Color.Green.ToArgb();

				CoreConfig.Project = "BMI";

				CoreConfig.Release_App_Hash = "YOUR_RELEASE_APP_HASH";

				// Holds two product IDs, a qualified one and a bare "noads1".
				CoreBillingConfig.No_Ads_Billing_ID_List = new List<string>()
				{
					"YOUR_PLAY_STORE_PACKAGE.noads1", "noads1"
				};
			}
		}
	}
}

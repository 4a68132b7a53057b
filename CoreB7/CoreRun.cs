/*
 * Keeps the app's settings in the platform preferences as JSON text and reads them back typed:
 * CorePreferences is the plain store, CoreRun.Get and Save convert, and defaults fill keys never
 * saved. Constructing CoreRun at start counts the launch, registers the instance for bindings and
 * applies the chosen language; its App_Cache_Data_ properties map to keys by dropping that prefix
 * and raise PropertyChanged on set, so a settings switch writes straight to storage.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using CoreB7.config;
using CoreB7.debug;
using CoreB7.helper;

namespace CoreB7
{
    /// <summary>
    /// Stored key-value preferences of the app; every value is kept as JSON text.
    /// </summary>
    public static class CorePreferences
    {
        public static bool ContainsKey(string Key)
        {
            return Xamarin.Essentials.Preferences.ContainsKey(Key);
        }

        public static string Get(string Key)
        {
            // A missing key gives null, not an empty string.
            return Xamarin.Essentials.Preferences.Get(Key, (string)null);
        }

        public static void Set(string Key, string Value)
        {
            Xamarin.Essentials.Preferences.Set(Key, Value);
        }

        public static void Remove(string Key)
        {
            Xamarin.Essentials.Preferences.Remove(Key);
        }
    }

    /// <summary>
    /// The app cache: values stored under a key, with the core's and the project's defaults for keys
    /// not stored yet. The instance (CoreViewmodel.CoreRun_Instance) exposes settings for bindings.
    /// </summary>
    public class CoreRun : INotifyPropertyChanged
    {
        public static bool Started = false;
        /// <summary>
        /// Holds the device culture until Set_Culture replaces it with the chosen language.
        /// </summary>
        public static CultureInfo System_Culture = CultureInfo.CurrentCulture;

        /// <summary>
        /// Defaults of the core's own keys; the project's CoreConfig.App_Cache_Default wins over them.
        /// </summary>
        static readonly Dictionary<string, object> Core_Cache_Default = new Dictionary<string, object>()
        {
            { "User_ID", 0 },
            { "User_Login", "" },
            { "User_Token", "" },
            { "User_Last_Sync", "" },
            { "Push_Token", "" },
            { "Purchase_No_Ads", false },
            { "App_Start_Count", 0 },
            { "Notification_Id_Last", 0 },
            { "Cache_Version", 0 },
            { "Ads_Personalized", false },
            { "Diagnostic_Data_Send", false }
        };

        public event PropertyChangedEventHandler PropertyChanged;

        public CoreRun()
        {
            CoreLog.debug("CoreRun start", false);
            Started = true;
            CoreViewmodel.CoreRun_Instance = this;
            // A key never saved reads as its default 0, so the first launch stores 1.
            Save<int>("App_Start_Count", Get<int>("App_Start_Count") + 1);
            Set_Culture();
        }

        public static T Get<T>(string Key)
        {
            try
            {
                // Lookup order: the stored JSON, then the project default, then the core default,
                // then default(T). Any failure, such as stored text that is not valid JSON for T
                // or a default that cannot be converted, is logged and also yields default(T).
                if (CorePreferences.ContainsKey(Key))
                {
                    return JsonConvert.DeserializeObject<T>(CorePreferences.Get(Key));
                }
                if (CoreConfig.App_Cache_Default.TryGetValue(Key, out dynamic Project_Default))
                {
                    // Defaults go through Convert.ChangeType with the invariant culture, so an int
                    // default read as long, or a string "1.5" read as double, converts the same
                    // whatever the device language.
                    return (T)Convert.ChangeType((object)Project_Default, typeof(T), CultureInfo.InvariantCulture);
                }
                if (Core_Cache_Default.TryGetValue(Key, out object Core_Default))
                {
                    return (T)Convert.ChangeType(Core_Default, typeof(T), CultureInfo.InvariantCulture);
                }
            }
            catch (Exception ex)
            {
                CoreExceptionHandler.SentryException(ex);
            }
            return default(T);
        }

        public static void Save<T>(string Key, object Value)
        {
            // Value must be a T at runtime, as the cast requires; null stores default(T), so
            // Save<bool>(key, null) writes false and Save<string>(key, null) writes null.
            CorePreferences.Set(Key, JsonConvert.SerializeObject(Value == null ? default(T) : (T)Value));
        }

        /// <summary>
        /// Takes the stored language, or the fallback when it is not offered, for texts and numbers
        /// (also the culture of the app's threads).
        /// </summary>
        public static void Set_Culture()
        {
            string Language = Get<string>("Language_Selected");
            // An empty choice, or one not in CoreConfig.Language_Possible, falls back; for example
            // a stored "xx" gives Language_Fallback.
            if (String.IsNullOrEmpty(Language) || !CoreConfig.Language_Possible.ContainsKey(Language))
            {
                Language = CoreConfig.Language_Fallback;
            }
            try
            {
                System_Culture = new CultureInfo(Language);
            }
            catch (CultureNotFoundException)
            {
                System_Culture = CultureInfo.InvariantCulture;
            }
            // Setting the default thread culture as well covers threads started later, not only
            // the current one.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = System_Culture;
            Translator.Instance.Culture = System_Culture;
            // A null property name tells bindings that every property may have changed, so texts
            // refresh in the new language.
            CoreViewmodel.CoreRun_Instance?.OnPropertyChanged(null);
        }

        protected void OnPropertyChanged([CallerMemberName] string Property_Name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(Property_Name));
        }

        T Get_Setting<T>([CallerMemberName] string Property_Name = null)
        {
            // The key is the caller's property name without the App_Cache_Data_ prefix, e.g.
            // App_Cache_Data_Notification_Vibrate reads Notification_Vibrate, the key the push
            // code checks; a new property must keep that prefix.
            return Get<T>(Property_Name.Substring("App_Cache_Data_".Length));
        }

        void Set_Setting<T>(T Value, [CallerMemberName] string Property_Name = null)
        {
            Save<T>(Property_Name.Substring("App_Cache_Data_".Length), Value);
            // Raised after saving, so a binding that reads the value back gets the stored one.
            OnPropertyChanged(Property_Name);
        }

        public string App_Cache_Data_Language_Selected_Selected
        {
            get
            {
                // Shows the language's name from Language_Possible, or the bare two-letter code
                // when it has none; the invariant culture gives "iv".
                string Language = System_Culture.TwoLetterISOLanguageName;
                return CoreConfig.Language_Possible.TryGetValue(Language, out string Name) ? Name : Language;
            }
        }

        /// <summary>
        /// Keys without a core default, like Mobile_Device_Allowed_Commercial, read false unless
        /// the project sets a default or the user saved a value.
        /// </summary>
        public bool App_Cache_Data_Mobile_Device_Allowed_Commercial { get => Get_Setting<bool>(); set => Set_Setting(value); }
        public bool App_Cache_Data_Ads_Personalized { get => Get_Setting<bool>(); set => Set_Setting(value); }
        public bool App_Cache_Data_Diagnostic_Data_Send { get => Get_Setting<bool>(); set => Set_Setting(value); }
        public bool App_Cache_Data_Notification_Show_General { get => Get_Setting<bool>(); set => Set_Setting(value); }
        public bool App_Cache_Data_Notification_Silence { get => Get_Setting<bool>(); set => Set_Setting(value); }
        public bool App_Cache_Data_Notification_Vibrate { get => Get_Setting<bool>(); set => Set_Setting(value); }
        public bool App_Cache_Data_Notification_LED { get => Get_Setting<bool>(); set => Set_Setting(value); }
    }
}

using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using CoreB7.config;
using CoreB7.debug;
using CoreB7.helper;
using CoreB7.interfaces;
using CoreB7.user;

namespace CoreB7
{
    /// <summary>
    /// One row of a synced table as it travels to and from the server: its hash (the same on every
    /// device), its id on the server, its status ("Active" or "Delete") and its columns.
    /// </summary>
    public class CoreUserSync_Row
    {
        public string Row_Hash { get; set; }
        public int Row_ID_On_Server { get; set; }
        public string Row_Status { get; set; }
        public JObject Row_Data { get; set; }
    }

    /// <summary>
    /// Syncs the signed-in user's data with the server. The project's IUser_Manager knows its tables
    /// and hands their changed rows to Sync_Tables; the synced settings
    /// (CoreUserConfig.User_App_Cache_Sync_Possible) are synced here.
    /// </summary>
    public static class CoreUserSync
    {
        static readonly HttpClient Api_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        /// <summary>
        /// The server: the environment variable BMI_API_URL when set (a stand-in), else CoreConfig.API_URL.
        /// </summary>
        public static string Api_Url
        {
            get
            {
                string Url = Environment.GetEnvironmentVariable("BMI_API_URL");
                return String.IsNullOrEmpty(Url) ? CoreConfig.API_URL : Url;
            }
        }

        /// <summary>
        /// Posts the values as JSON to the server's action, with the user's id and token while signed
        /// in; the answer, or null when the server is not reached or refuses.
        /// </summary>
        public static JObject Api_Call(string Api_Action, JObject Api_Values)
        {
            CoreLog.debug("CoreUserSync Api_Call " + Api_Action, false);
            try
            {
                if (CoreRun.Get<int>("User_ID") > 0)
                {
                    Api_Values["User_ID"] = CoreRun.Get<int>("User_ID");
                    Api_Values["User_Token"] = CoreRun.Get<string>("User_Token");
                }
                var Api_Content = new StringContent(Api_Values.ToString(Formatting.None), Encoding.UTF8, "application/json");
                HttpResponseMessage Response = Task.Run(() => Api_Client.PostAsync(Api_Url.TrimEnd('/') + "/" + Api_Action, Api_Content)).Result;
                string Answer = Task.Run(() => Response.Content.ReadAsStringAsync()).Result;
                if (Response.IsSuccessStatusCode)
                {
                    return JObject.Parse(Answer);
                }
                CoreLog.debug("CoreUserSync Api_Call " + Api_Action + " refused " + (int)Response.StatusCode + " " + Answer, false);
            }
            catch (Exception ex)
            {
                CoreExceptionHandler.SentryException(ex);
            }
            return null;
        }

        /// <summary>
        /// Syncs when a user is signed in (on resume).
        /// </summary>
        public static void Check_Sync_Init()
        {
            CoreLog.debug("CoreUserSync Check_Sync_Init", false);
            try
            {
                if (CoreRun.Get<int>("User_ID") > 0)
                {
                    DependencyService.Get<IUser_Manager>().Sync_User_Data(false);
                }
            }
            catch (Exception ex)
            {
                CoreExceptionHandler.SentryException(ex);
            }
        }

        /// <summary>
        /// Sends the device's push token to the server while a user is signed in.
        /// </summary>
        public static void Send_Push_Token(string Push_Token)
        {
            if (CoreRun.Get<int>("User_ID") > 0 && !String.IsNullOrEmpty(Push_Token))
            {
                Api_Call("user_push_token", new JObject { ["Push_Token"] = Push_Token });
            }
        }

        /// <summary>
        /// Sends the rows changed since their last sync, by table, and the synced settings changed
        /// since the last sync; takes the settings the server holds newer, only those that sync
        /// (CoreUserConfig.User_App_Cache_Sync_Possible). Returns what the server
        /// holds new since the last sync, by table (the rows sent among them, with their server ids),
        /// or null when the sync failed.
        /// </summary>
        public static Dictionary<string, List<CoreUserSync_Row>> Sync_Tables(Dictionary<string, List<CoreUserSync_Row>> Rows_Changed)
        {
            CoreLog.debug("CoreUserSync Sync_Tables", false);
            JObject Settings_Synced = CoreRun.Get<JObject>("User_App_Cache_Synced") ?? new JObject();
            var Settings_Changed = new JObject();
            foreach (KeyValuePair<string, JToken> Setting in User_App_Cache_Sync_Values())
            {
                if (!JToken.DeepEquals(Settings_Synced[Setting.Key], Setting.Value))
                {
                    Settings_Changed[Setting.Key] = Setting.Value;
                }
            }
            JObject Answer = Api_Call("user_sync", new JObject
            {
                ["User_Last_Sync"] = CoreRun.Get<string>("User_Last_Sync"),
                ["Tables"] = JObject.FromObject(Rows_Changed),
                ["Settings"] = Settings_Changed
            });
            if (Answer == null)
            {
                return null;
            }
            bool Settings_Taken = false;
            foreach (JProperty Setting in ((JObject)Answer["Settings"]).Properties())
            {
                if (CoreUserConfig.User_App_Cache_Sync_Possible.ContainsKey(Setting.Name))
                {
                    CorePreferences.Set(Setting.Name, Setting.Value.ToString(Formatting.None));
                    Settings_Taken = true;
                }
            }
            if (Settings_Taken)
            {
                CoreRun.Set_Culture();
            }
            CoreRun.Save<JObject>("User_App_Cache_Synced", User_App_Cache_Sync_Values());
            CoreRun.Save<string>("User_Last_Sync", (string)Answer["User_Last_Sync"]);
            return Answer["Tables"].ToObject<Dictionary<string, List<CoreUserSync_Row>>>();
        }

        /// <summary>
        /// The synced settings' values now, each read as the type it is listed with.
        /// </summary>
        static JObject User_App_Cache_Sync_Values()
        {
            var Values = new JObject();
            foreach (KeyValuePair<string, Type> Setting in CoreUserConfig.User_App_Cache_Sync_Possible)
            {
                Values[Setting.Key] = new JValue(typeof(CoreRun).GetMethod("Get").MakeGenericMethod(Setting.Value).Invoke(null, new object[] { Setting.Key }));
            }
            return Values;
        }
    }

    /// <summary>
    /// Sign-in and account pages of the core.
    /// </summary>
    public static class CoreUser
    {
        public static bool Open_Core_Page(string Page_Navigation_Name)
        {
            switch (Page_Navigation_Name)
            {
                case "menu_user_login":
                case "settingAccount":
                    CoreMenu.Menu_Page_List.Add(Page_Navigation_Name, new pageCoreUser());
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Signs in with the server (a new e-mail creates the account) and syncs; a refused sign-in
        /// shows a dialog.
        /// </summary>
        public static bool User_Login(string Login, string Password)
        {
            CoreLog.debug("CoreUser User_Login", false);
            JObject Answer = CoreUserSync.Api_Call("user_login", new JObject { ["User_Login"] = CoreDB.Escape(Login), ["User_Password"] = Password ?? "" });
            if (Answer == null || (int)Answer["User_ID"] <= 0)
            {
                CoreAlert.Dialog(Translator.Instance["User_Login_Failed"]);
                return false;
            }
            CoreRun.Save<int>("User_ID", (int)Answer["User_ID"]);
            CoreRun.Save<string>("User_Login", CoreDB.Escape(Login));
            CoreRun.Save<string>("User_Token", (string)Answer["User_Token"]);
            CoreRun.Save<string>("User_Last_Sync", "");
            CorePreferences.Remove("User_App_Cache_Synced");
            DependencyService.Get<IUser_Manager>().User_Has_Login();
            DependencyService.Get<IPage_Manager>().Create_Menu();
            CoreUserSync.Send_Push_Token(CoreRun.Get<string>("Push_Token"));
            CoreUserSync.Check_Sync_Init();
            return true;
        }

        public static void User_Logout()
        {
            CoreLog.debug("CoreUser User_Logout", false);
            CoreRun.Save<int>("User_ID", 0);
            CoreRun.Save<string>("User_Login", "");
            CoreRun.Save<string>("User_Token", "");
            CoreRun.Save<string>("User_Last_Sync", "");
            DependencyService.Get<IUser_Manager>().User_Has_Logout();
            DependencyService.Get<IPage_Manager>().Create_Menu();
        }
    }
}

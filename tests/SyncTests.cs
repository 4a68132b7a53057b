/*
 * Tests account sync against an in-process ApiServer whose URL reaches the app through the
 * BMI_API_URL environment variable. xUnit creates a class instance per test, so each test gets its
 * own server; Dispose clears the variable and stops it. Two devices are simulated by starting the
 * app on separate data folders under one account. Data that must have synced is checked after an
 * activity pause and resume. The second test requires that, after sign-out and a failed sign-in,
 * the only server call is the login attempt.
 */
using System;
using System.Linq;
using BMI_CAPP.ic_db;
using BMI_CAPP.ic_page;
using BMI_CAPP.ic_pagemodel;
using CoreB7;
using CoreB7.user;
using Xamarin.Forms;
using Xunit;

namespace BMI.Tests
{
    public class SyncTests : IDisposable
    {
        /// <summary>
        /// One server per test instance; accounts and recorded Calls do not carry over between
        /// tests.
        /// </summary>
        readonly ApiServer Server = new ApiServer();

        public SyncTests()
        {
            Server.Start();
            Environment.SetEnvironmentVariable("BMI_API_URL", Server.Url);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("BMI_API_URL", null);
            Server.Stop();
        }

        static void Sign_In(string Login, string Password)
        {
            var Page = AppDriver.Open<pageCoreUser>("menu_user_login");
            AppDriver.View<Entry>(Page, "User_Login_Email_Entry").Text = Login;
            AppDriver.View<Entry>(Page, "User_Login_Password_Entry").Text = Password;
            AppDriver.Click(Page, "User_Login_Button");
        }

        static void Add_Person(string Name)
        {
            var Page = AppDriver.Open<pagePerson>("menu_person");
            // Opens the add form directly and fills the page's static entries instead of looking
            // views up by name; the height is 180 cm.
            Page.Person_Add_Show();
            pagePerson.Person_Name_Entry.Text = Name;
            pagePerson.Person_HeightCM_DecEntry.Text = "180";
            AppDriver.Click(Page, "Person_Button");
        }

        static bool Menu_Has(string Id) => CoreViewmodel.CoreMenu_Instance.MenuList.SelectMany(Section => Section).Any(Item => Item.Id == Id);

        [Fact]
        public void Two_devices_on_one_account_share_persons_history_and_settings()
        {
            string Folder_A = AppDriver.Start();
            Sign_In("anna@example.com", "secret");
            Assert.False(Menu_Has("menu_user_login"));
            // Device A turns vibration off; device B must later read it as false, so this setting
            // syncs.
            CoreViewmodel.CoreRun_Instance.App_Cache_Data_Notification_Vibrate = false;
            Add_Person("Anna");
            var Main = AppDriver.Open<pageMain>("menu_home");
            AppDriver.View<Picker>(Main, "Person_Name_Picker").SelectedIndex = 0;
            AppDriver.View<Entry>(Main, "UserWeightKGEntry").Text = "81";
            AppDriver.Click(Main, "BMISaveButton");

            var Account = Server.Find_Account("anna@example.com");
            // Single requires exactly one person row and one history row on the server account.
            Assert.Equal("Anna", (string)Account.Tables["person_list"].Values.Single().Row_Data["Person_Name"]);
            Assert.Equal(81, (double)Account.Tables["bmi_history"].Values.Single().Row_Data["BMI_History_UserWeightInKG"]);

            // A setting that does not sync, put on the server by another client, is not taken.
            Account.Settings["Purchase_No_Ads"] = new ApiServer.Server_Setting { Value = true, Setting_Change = ++Account.Change_Count };
            // Start without a folder gives a second device with its own data.
            AppDriver.Start();
            // Bert is added while signed out and must end up on the account next to Anna.
            Add_Person("Bert");
            Sign_In("anna@example.com", "secret");
            AppDriver.Activity.PerformPause(); AppDriver.Activity.PerformResume();
            var Persons = Pagemodel_Holder.Pagemodel_Global_Instance.Person_List_OC;
            Assert.Equal(new[] { "Anna", "Bert" }, Persons.Select(Person => Person.Person_Name));
            // Only Anna's Active history rows are read. Exactly one must arrive, weighing 81 kg.
            var History = CoreDB.Query<table_bmi_history>("select * from bmi_history where Person_ID=? and BMI_History_Status_For_Server=?", Persons[0].Person_ID, "Active");
            Assert.Equal(81, History.Single().BMI_History_UserWeightInKG);
            Assert.False(CoreRun.Get<bool>("Notification_Vibrate"));
            // Neither a stored preference nor hidden ads may result from the server's
            // Purchase_No_Ads entry.
            Assert.False(CorePreferences.ContainsKey("Purchase_No_Ads") || CrossCoreAds.HideAds());

            var Person_Page = AppDriver.Open<pagePerson>("menu_person");
            // Device B deletes Anna, and device A must see that after its own restart.
            Person_Page.Person_Edit_Show(Persons[0]);
            AppDriver.Click(Person_Page, "Person_Delete_Button");
            AppDriver.Answer(true);

            AppDriver.Start(Folder_A);
            AppDriver.Activity.PerformPause(); AppDriver.Activity.PerformResume();
            Assert.Equal(new[] { "Bert" }, Pagemodel_Holder.Pagemodel_Global_Instance.Person_List_OC.Select(Person => Person.Person_Name));
            // After Anna's deletion reaches device A, no history row there is still Active.
            Assert.Empty(CoreDB.Query<table_bmi_history>("select * from bmi_history where BMI_History_Status_For_Server=?", "Active"));
        }

        [Fact]
        public void Signed_out_or_refused_nothing_is_sent()
        {
            AppDriver.Start();
            Sign_In("carl@example.com", "secret");
            var Page = AppDriver.Open<pageCoreUser>("settingAccount");
            Assert.Equal("Signed in as carl@example.com", AppDriver.View<Label>(Page, "User_Logged_In_As_Label").Text);
            AppDriver.Click(Page, "User_Logout_Button");
            Assert.True(Menu_Has("menu_user_login"));
            // Earlier calls are cleared so the final assertion sees only calls made after
            // sign-out.
            Server.Calls.Clear();

            Sign_In("carl@example.com", "wrong");
            Assert.Equal("Sign-in failed. Check your e-mail and password.", AppDriver.Answer(true));
            Add_Person("Carl");
            AppDriver.Activity.PerformPause(); AppDriver.Activity.PerformResume();

            // User_ID 0 means no user is signed in after the refused sign-in.
            Assert.Equal(0, CoreRun.Get<int>("User_ID"));
            Assert.Equal(new[] { "user_login" }, Server.Calls);
        }
    }
}

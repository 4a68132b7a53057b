/*
 * Starts the app on a fresh data folder and checks the startup state. The main page must be
 * indexDefault with pageMain shown in its NavigationPage detail, and the menu must list the
 * expected ids in order. The database file must be at schema version 18 and contain the
 * bmi_history and person_list tables.
 */
using System.IO;
using System.Linq;
using BMI_CAPP.ic_page;
using CoreB7;
using CoreB7.page;
using SQLite;
using Xamarin.Forms;
using Xunit;

namespace BMI.Tests
{
    public class StartTests
    {
        [Fact]
        public void Start_shows_main_page_in_menu_frame_with_menu_and_database()
        {
            string Data_Folder = AppDriver.Start();

            var Frame = Assert.IsType<indexDefault>(Application.Current.MainPage);
            Assert.IsType<pageMain>(((NavigationPage)Frame.Detail).CurrentPage);
            // The sections are flattened, so the assertion checks order across section boundaries
            // as well as within them.
            var Menu_Ids = CoreViewmodel.CoreMenu_Instance.MenuList.SelectMany(Section => Section).Select(Item => Item.Id).ToList();
            Assert.Equal(new[] { "menu_home", "menu_bmi_calculator", "menu_user_login", "menu_bmi_history", "menu_bmi_stats", "menu_person",
                "menu_app_recommendations", "menu_noads", "menu_settings", "menu_notification", "menu_app_rating", "menu_app_share",
                "menu_website", "menu_facebook", "menu_contact", "menu_impress" }, Menu_Ids);
            using var Database = new SQLiteConnection(Path.Combine(Data_Folder, "bmicalc.db3"));
            Assert.Equal(18, Database.ExecuteScalar<int>("PRAGMA user_version"));
            Assert.Equal(2, Database.ExecuteScalar<int>("SELECT count(*) FROM sqlite_master WHERE type='table' AND name IN ('bmi_history','person_list')"));
        }
    }
}

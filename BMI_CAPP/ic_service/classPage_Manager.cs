/*
 * Supplies the project's pages, menu and ad handling to CoreB7 through the dependency service.
 * Open_Project_Page maps a navigation name to a new page stored in CoreMenu.Menu_Page_List, or to
 * a screenshot action, and reports whether the name was known. Create_Menu builds three grouped
 * menu lists on the main thread and hands them to the core menu view model. Hide_All_Ads removes
 * the banner row and toolbar from the main page, hides the settings remove-ads button and rebuilds
 * the menu after a first purchase. Check_Flyout_Default_Page replaces the app's main page, and
 * Lang_Changed_Before resets the held page models.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Essentials;

using CoreB7;
using CoreB7.debug;
using CoreB7.helper;
using CoreB7.page;
using CoreB7.viewmodel;

using BMI_CAPP.ic_page;
using BMI_CAPP.ic_pagemodel;
using BMI_CAPP.ic_class;

[assembly: Xamarin.Forms.Dependency(typeof(BMI_CAPP.ic_service.classPage_Manager))]
namespace BMI_CAPP.ic_service
{
    class classPage_Manager : CoreB7.interfaces.IPage_Manager
    {
        /*
         * Hier sind nur projektspezifische Detekts und Funktionsaufrufe. Ansonsten sind die Funktionen allgemeine zum nachschauen und sind meistens leer
         */

        public bool Open_Project_Page(string Page_Navigation_Name)
        {
            CoreLog.debug($"classPage_Manager Open_Project_Page {Page_Navigation_Name}");
            // Found_Page starts true, so every handled case returns true, including the screenshot
            // actions and menu_home; only the default case sets it to false. After a caught
            // exception the method also returns true.
            bool Found_Page = true;
            try
            {
                switch (Page_Navigation_Name)
                {
                    // -- Menü Project Pages --
                    case "menu_bmi_calculator":
                        // Each call creates a fresh page and stores it under its navigation name
                        // in CoreMenu.Menu_Page_List.
                        CoreMenu.Menu_Page_List.Add(Page_Navigation_Name, new pageBMI_Calculator());
                        break;
                    case "menu_bmi_history":
                        CoreMenu.Menu_Page_List.Add(Page_Navigation_Name, new pageBMIHistory());
                        break;
                    case "menu_bmi_stats":
                        CoreMenu.Menu_Page_List.Add(Page_Navigation_Name, new pageBMIStats());
                        break;
                    case "menu_person":
                        CoreMenu.Menu_Page_List.Add(Page_Navigation_Name, new pagePerson());
                        break;
                    case "menu_settings":
                        CoreMenu.Menu_Page_List.Add(Page_Navigation_Name, new pageSettings());
                        break;
                    case "menu_notification":
                        CoreMenu.Menu_Page_List.Add(Page_Navigation_Name, new pageSettingsNotification());
                        break;

                    // -- Settings Project Pages --
                    case "settingGeneral":
                        CoreMenu.Menu_Page_List.Add(Page_Navigation_Name, new pageSettingsGeneral());
                        break;

                    // -- Project Functions --
                    case "menu_fake_stats":
                        // These names run a Screenshot_Maker action instead of adding a page.
                        Screenshot_Maker.Fake_Stats();
                        break;
                    case "menu_screenshot_make_real":
                        Screenshot_Maker.Do();
                        break;

                    // -- Don't open --
                    case "menu_home":// Home wird separat immer geöffnet
                        break;
                    default:
                        Found_Page = false;
                        break;
                }
            }
            catch (System.Exception ex)
            {
                CoreExceptionHandler.SentryException(ex);
            }
            return Found_Page;
        }

        public void Create_Menu()
        {
            CoreLog.debug($"classPage_Manager Create_Menu");
            // The whole menu is built inside a main-thread callback, so this method can return
            // before MenuList is assigned.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                Menu_List Menu_Content_1 = new Menu_List
                {
                    new Menu_Item() { Id = "menu_home", Icon = "fas-home", Title = Translator.Instance["Nav_Home"] },
                    new Menu_Item() { Id = "menu_bmi_calculator", Icon = "fas-user", Title = Translator.Instance["Nav_BMI_Calculator"] }
                };
                // The login entry is added only when the stored User_Login is an empty string.
                if (CoreRun.Get<string>("User_Login") == "")
                {
                    Menu_Content_1.Add(new Menu_Item() { Id = "menu_user_login", Icon = "fas-user", Title = Translator.Instance["Nav_User_Login"] });
                }
                Menu_Content_1.Add(new Menu_Item() { Id = "menu_bmi_history", Icon = "fas-history", Title = Translator.Instance["Nav_BMI_History"] });
                Menu_Content_1.Add(new Menu_Item() { Id = "menu_bmi_stats", Icon = "fas-chart-bar", Title = Translator.Instance["Nav_BMI_Stats"] });
                Menu_Content_1.Add(new Menu_Item() { Id = "menu_person", Icon = "fas-user", Title = Translator.Instance["Nav_Person"] });
                Menu_Content_1.Add(new Menu_Item() { Id = "menu_app_recommendations", Icon = "fas-box-open", Title = Translator.Instance["Nav_App_Recommendations"] });
                // The remove-ads entry is added only while CrossCoreAds.HideToolbarAndMenu returns
                // false; Hide_All_Ads calls this method again after a first purchase to rebuild
                // the menu.
                if (!CrossCoreAds.HideToolbarAndMenu())
                {
                    Menu_Content_1.Add(new Menu_Item() { Id = "menu_noads", Icon = "fas-ad", Text_Color = "#c91d20", Title = Translator.Instance["Remove_Ads"] });
                }
                // The headings a, b and c label the three groups, and the groups appear in the
                // order of the final list below.
                Menu_Content_1.Heading = "a";
                Menu_List Menu_Content_2 = new Menu_List
                {
                    new Menu_Item() { Id = "menu_settings", Icon = "fas-cog", Title = Translator.Instance["Nav_Settings"] },
                    new Menu_Item() { Id = "menu_notification", Icon = "fas-bell", Title = Translator.Instance["Nav_Settings_Notification"] }
                };
                Menu_Content_2.Heading = "b";
                Menu_List Menu_Content_3 = new Menu_List
                {
                    new Menu_Item() { Id = "menu_app_rating", Icon = "fas-thumbs-up", Title = Translator.Instance["Nav_App_Rating"] },
                    new Menu_Item() { Id = "menu_app_share", Icon = "fas-share-alt", Title = Translator.Instance["Nav_App_Recommentation"] },
                    new Menu_Item() { Id = "menu_website", Icon = "fas-desktop", Title = Translator.Instance["Nav_Website"] },
                    new Menu_Item() { Id = "menu_facebook", Icon = "fab-facebook", Title = Translator.Instance["Nav_Facebook"] },
                    new Menu_Item() { Id = "menu_contact", Icon = "fas-envelope", Title = Translator.Instance["Nav_Contact"] },
                    new Menu_Item() { Id = "menu_impress", Icon = "fas-building", Title = Translator.Instance["Nav_Impress"] }
                };
                Menu_Content_3.Heading = "c";
                List<Menu_List> Menu = new List<Menu_List>() { Menu_Content_1, Menu_Content_2, Menu_Content_3 };
                // - Zuweisung
                CoreViewmodel.CoreMenu_Instance.MenuList = Menu; // Wichtig die Zuweisung damit die Page den Wert hat
            });
        } // Create_Menu


        public void Hide_All_Ads(bool First_Purchased)
        {
            // All UI changes are queued to the main thread, so an exception inside the callback is
            // reported there and never reaches the caller.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    // -- pageMain --
                    if (BMI_CAPP.ic_page.pageMain.thisMain != null)
                    {
                        // -- Banner Layout --
                        BMI_CAPP.ic_page.pageMain.Grid_Layout.Children.Remove(BMI_CAPP.ic_page.pageMain.Banner_Layout);

                        // -- Grid_Layout --
                        BMI_CAPP.ic_page.pageMain.Grid_Layout.RowDefinitions.Clear();
                        // With the banner removed, the grid is left with a single star-sized row,
                        // so the remaining content fills the page.
                        BMI_CAPP.ic_page.pageMain.Grid_Layout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

                        // -- Toolbar --
                        BMI_CAPP.ic_page.pageMain.thisMain.ToolbarItems.Clear();
                    }

                    // If First_Purchased than clean Menu
                    // Only on the first purchase is the menu rebuilt, which drops the remove-ads
                    // entry; Create_Menu queues its own main-thread work.
                    if (First_Purchased)
                    {
                        Create_Menu();
                    }

                    // -- Settings --
                    if (BMI_CAPP.ic_page.pageSettings.this_Settings_Remove_Ads_Button != null)
                    {
                        // The button is hidden only when the settings page has set its static
                        // button reference; a null reference is skipped.
                        BMI_CAPP.ic_page.pageSettings.this_Settings_Remove_Ads_Button.IsVisible = false;
                    }
                }
                catch (System.Exception ex)
                {
                    CoreExceptionHandler.SentryException(ex);
                }
            });
        }


        public void Check_Flyout_Default_Page(bool Reset_All_Content = false)
        {
            CoreLog.debug($"classPage_Manager Check_Flyout_Default_Page");
            MainThread.BeginInvokeOnMainThread(() =>
            {
                // Each call replaces the main page with a new indexDefault that wraps a fresh
                // pageMain; Reset_All_Content is not read.
                Application.Current.MainPage = new indexDefault(new pageMain());
            });
        }


        public void Lang_Changed_Before()
        {
            CoreLog.debug("classPage_Manager Lang_Changed_Before");
            try
            {
                // Clears the held page models through Pagemodel_Holder.Reset_All before the
                // language switch; failures are reported and swallowed.
                Pagemodel_Holder.Reset_All();
            }
            catch (System.Exception ex)
            {
                CoreExceptionHandler.SentryException(ex);
            }
        }
    } // Class End
} // Namespace End

/*
 * Routes a menu or settings name to an action: fixed names open a browser, mail, a store link, a
 * share sheet or a billing flow, and any other name becomes a page pushed on the flyout detail's
 * navigation stack. Pages are cached in Menu_Page_List, so each name's page is built once and then
 * reused; indexDefault.thisIndex is the flyout that holds that stack.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using CoreB7.config;
using CoreB7.debug;
using CoreB7.helper;
using CoreB7.interfaces;
using CoreB7.page;

namespace CoreB7
{
    /// <summary>
    /// Opens what a menu entry or settings cell names: the core's own entries here, the project's
    /// pages through IPage_Manager.Open_Project_Page, which puts them into Menu_Page_List.
    /// </summary>
    public static class CoreMenu
    {
        public static Dictionary<string, Page> Menu_Page_List = new Dictionary<string, Page>();

        public static void Navigate_To(string Page_Navigation_Name)
        {
            CoreLog.debug("CoreMenu Navigate_To " + Page_Navigation_Name, false);
            try
            {
                // Closing the flyout first keeps the target page from opening behind the
                // still-shown menu; without a flyout this step is skipped.
                if (indexDefault.thisIndex != null)
                {
                    indexDefault.thisIndex.IsPresented = false;
                }
                switch (Page_Navigation_Name)
                {
                    case "menu_home":
                        // Home means the root of the detail stack, reached without animation;
                        // nothing happens when the detail is not a NavigationPage.
                        Detail_Navigation()?.PopToRootAsync(false);
                        break;
                    case "menu_website":
                    case "settingAboutus":
                        Browser.OpenAsync(CoreConfig.Project_Url, BrowserLaunchMode.SystemPreferred);
                        break;
                    case "menu_facebook":
                        Browser.OpenAsync(CoreConfig.Facebook_Page_Url, BrowserLaunchMode.External);
                        break;
                    case "menu_impress":
                        Browser.OpenAsync(CoreConfig.Project_Impress_Url, BrowserLaunchMode.SystemPreferred);
                        break;
                    case "menu_contact":
                        Email.ComposeAsync(new EmailMessage { Subject = Translator.Instance["App_Name"], To = new List<string> { CoreConfig.Project_Contact_Mail } });
                        break;
                    case "menu_app_rating":
                        // The market: scheme hands the link to the device's store app; rating
                        // opens this app's entry, recommendations a search by publisher.
                        Launcher.OpenAsync("market://details?id=" + CoreConfig.Play_Store_Name);
                        break;
                    case "menu_app_recommendations":
                        Launcher.OpenAsync("market://search?q=pub:" + CoreConfig.Project);
                        break;
                    case "menu_app_share":
                        Share.RequestAsync(new ShareTextRequest { Title = Translator.Instance["App_Name"], Text = String.Format(Translator.Instance["Share_Text"], CoreConfig.APP_Website_Download_Url), Uri = CoreConfig.APP_Website_Download_Url });
                        break;
                    case "menu_noads":
                        CoreBilling.Buy_No_Ads();
                        break;
                    case "menu_restore_noads":
                        CoreBilling.Restore_No_Ads();
                        break;
                    default:
                        // Only a name not yet in the list asks for a page: the core's pages are
                        // tried first, then the project's. Example: the first call for a project
                        // page finds no entry, Open_Core_Page returns false, Open_Project_Page
                        // adds the page, and TryGetValue then shows it; a second call skips both
                        // and reuses the cached page.
                        if (!Menu_Page_List.ContainsKey(Page_Navigation_Name) && !Open_Core_Page(Page_Navigation_Name))
                        {
                            DependencyService.Get<IPage_Manager>().Open_Project_Page(Page_Navigation_Name);
                        }
                        // A name that nobody put into the list ends here with no page shown and no
                        // error.
                        if (Menu_Page_List.TryGetValue(Page_Navigation_Name, out Page Page_To_Show))
                        {
                            Show_Page(Page_To_Show);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                CoreExceptionHandler.SentryException(ex);
            }
        }

        /// <summary>
        /// The core's own pages; false when the name is not one of them.
        /// </summary>
        static bool Open_Core_Page(string Page_Navigation_Name)
        {
            return CoreUser.Open_Core_Page(Page_Navigation_Name);
        }

        static INavigation Detail_Navigation()
        {
            // Null when no flyout exists yet or its detail is not a NavigationPage; Show_Page then
            // does nothing.
            return (indexDefault.thisIndex?.Detail as NavigationPage)?.Navigation;
        }

        /// <summary>
        /// Shows the page on top of the home page's navigation; a page already in the stack is moved
        /// to the top.
        /// </summary>
        static void Show_Page(Page Page_To_Show)
        {
            INavigation Navigation = Detail_Navigation();
            // A page already on top is left as it is instead of being pushed a second time.
            if (Navigation == null || Navigation.NavigationStack.LastOrDefault() == Page_To_Show)
            {
                return;
            }
            if (Navigation.NavigationStack.Contains(Page_To_Show))
            {
                // Removing it before the push keeps one instance in the stack: with the stack
                // [home, A, B], showing A gives [home, B, A].
                Navigation.RemovePage(Page_To_Show);
            }
            Navigation.PushAsync(Page_To_Show, false);
        }
    }
}

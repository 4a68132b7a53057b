/*
 * Covers the side menu and settings pages. Menu entries open their pages or hand links, mail and
 * share requests to fake Browser, Launcher, Email and Share classes. Back closes a layer before
 * leaving a page. Switches persist over a restart, and a language change renames the language and
 * switches the decimal separator. Three general switches control diagnostics, the promo layer and
 * ad personalisation; the static helpers walk the logical tree to reach settings cells and tap
 * them.
 */
using System.Linq;
using AiForms.Renderers;
using BMI_CAPP.ic_page;
using CoreB7;
using CoreB7.helper;
using CoreB7.layer;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;
using SwitchCell = AiForms.Renderers.SwitchCell;

namespace BMI.Tests
{
    public class MenuSettingsTests
    {
        /// <summary>
        /// Pre-order walk of an element and its logical descendants, also used by MainPageTests.
        /// </summary>
        internal static System.Collections.Generic.IEnumerable<Element> All(Element E) => new[] { E }.Concat(((IElementController)E).LogicalChildren.SelectMany(All));

        internal static System.Collections.Generic.IEnumerable<CellBase> Cells(Page Page) =>
            All(Page).OfType<SettingsView>().SelectMany(View => View.Sections).SelectMany(Section => Section.Cells);

        internal static bool Tap(Page Page, string Parameter) =>
            Cells(Page).OfType<CommandCellBase>().First(Cell => (string)Cell.CommandParameter == Parameter).Tap();

        [Fact]
        public void Menu_entries_open_their_pages_and_links_and_back_closes_a_layer_first()
        {
            AppDriver.Start();
            var Menu = (ITemplatedItemsView<Cell>)CoreB7.page.indexDefault.thisIndex.Menu_ListView;
            Assert.Equal("BMI Calculator", CoreB7.page.indexDefault.thisIndex.Flyout.Title);
            // The first menu group's header holds no label. Its first entry is Home, with its icon
            // and grey text.
            Assert.Empty(All(Menu.TemplatedItems.GetGroup(0).HeaderContent).OfType<Label>());
            var Home = All(((ViewCell)Menu.TemplatedItems.GetGroup(0)[0]).View).ToList();
            Assert.Equal(("fas-home", "Home"), (Home.OfType<Plugin.Iconize.IconImage>().Single().Icon, Home.OfType<Label>().Single().Text));
            Assert.Equal(Color.FromHex("#404040"), Home.OfType<Label>().Single().TextColor);
            // Emptied first so the lists below hold only this test's requests.
            Browser.Clear(); Launcher.Clear(); Email.Clear(); Share.Clear();
            foreach (var (Id, Type) in new[] { ("menu_bmi_calculator", typeof(pageBMI_Calculator)), ("menu_bmi_history", typeof(pageBMIHistory)), ("menu_bmi_stats", typeof(pageBMIStats)), ("menu_person", typeof(pagePerson)), ("menu_notification", typeof(pageSettingsNotification)) })
                Assert.IsType(Type, AppDriver.Open<Page>(Id));
            var Settings = AppDriver.Open<pageSettings>("menu_settings");
            Assert.IsType<pageMain>(AppDriver.Open<Page>("menu_home"));
            // These entries open no page; each hands one request to a fake. The about-us cell then
            // adds the fourth browser link.
            foreach (string Id in new[] { "menu_website", "menu_facebook", "menu_impress", "menu_contact", "menu_app_rating", "menu_app_recommendations", "menu_app_share" })
                CoreMenu.Navigate_To(Id);
            Assert.True(Tap(Settings, "settingAboutus"));
            Assert.Equal(new[] { "https://www.bodyindex.example/", "https://www.facebook.com/examplepage/", "https://www.bodyindex.example/de/contact.html", "https://www.bodyindex.example/" }, Browser.Opened);
            Assert.Equal(new[] { "market://details?id=YOUR_PLAY_STORE_PACKAGE", "market://search?q=pub:BMI" }, Launcher.Opened);
            Assert.Equal("contact@bodyindex.example", Assert.Single(Email.Composed).To.Single());
            Assert.Equal("https://www.bodyindex.example/", Assert.Single(Share.Requests).Uri);

            Assert.True(Tap(AppDriver.Open<pageSettings>("menu_settings"), "settingGeneral"));
            var General = Assert.IsType<pageSettingsGeneral>(AppDriver.Current_Page);
            AppDriver.View<CommandCell>(General, "Language_Change").Tap();
            Assert.IsType<layerLanguage_Change>(AppDriver.Current_Page);
            // Back with the language layer open returns to the same general settings page and
            // leaves no layer open.
            AppDriver.Activity.OnBackPressed();
            Assert.Same(General, AppDriver.Current_Page);
            Assert.Empty(CoreViewmodel.CoreLayerNavigation_Instance.Open_Layers);
        }

        static System.Collections.Generic.List<SwitchCell> Switches() =>
            Cells(AppDriver.Open<pageSettingsGeneral>("settingGeneral")).Concat(Cells(AppDriver.Open<pageSettingsNotification>("menu_notification"))).OfType<SwitchCell>().ToList();

        static SwitchCell General_Switch(string Title_Key) =>
            Cells(AppDriver.Open<pageSettingsGeneral>("settingGeneral")).OfType<SwitchCell>().Single(Cell => Cell.Title == Translator.Instance[Title_Key]);

        static string Language_Shown() => AppDriver.View<CommandCell>(AppDriver.Open<pageSettingsGeneral>("settingGeneral"), "Language_Change").ValueText;

        [Fact]
        public void Settings_switches_survive_a_restart_and_language_change_switches_name_and_numbers()
        {
            string Data_Folder = AppDriver.Start();
            // Each switch is flipped and its new value kept, so the restart must bring back
            // exactly these.
            var Flipped = Switches().Select(Cell => Cell.On = !Cell.On).ToList();
            Assert.Equal(7, Flipped.Count);
            AppDriver.Start(Data_Folder);
            Assert.Equal(Flipped, Switches().Select(Cell => Cell.On));
            Assert.Equal("English", Language_Shown());

            var Persons = AppDriver.Open<pagePerson>("menu_person");
            AppDriver.View<Entry>(Persons, "Person_Name").Text = "Anna";
            AppDriver.View<DecEntry>(Persons, "Person_HeightCM").Text = "180";
            AppDriver.Click(Persons, "Person_Button");
            AppDriver.View<CommandCell>(AppDriver.Open<pageSettingsGeneral>("settingGeneral"), "Language_Change").Tap();
            ((layerLanguage_Change)AppDriver.Current_Page).Language_ListView.NotifyRowTapped(CoreB7.config.CoreConfig.Language_Possible.Keys.ToList().IndexOf("de"), null);

            var Main = Assert.IsType<pageMain>(AppDriver.Current_Page);
            Assert.Equal("Deutsch", Language_Shown());
            AppDriver.Open<pageMain>("menu_home");
            AppDriver.View<Entry>(Main, "UserWeightKGEntry").Text = "80";
            // 80 / 1.8² ≈ 24.69, shown with a German decimal comma as 24,7.
            Assert.Equal("24,7", AppDriver.View<Entry>(Main, "BMIEntry").Text);
        }

        [Fact]
        public void Diagnostic_data_switch_decides_whether_exceptions_reach_the_error_service()
        {
            string Data_Folder = AppDriver.Start();
            Services.Sentry.SentrySdk.Clear();
            // Sent while the switch is still off, so the Single below shows it was not captured.
            CoreB7.debug.CoreExceptionHandler.SentryException(new System.InvalidOperationException("off by default"));
            General_Switch("Send_Diagnostic_Data_To_Developers").On = true;
            // The switch is turned on and the app restarted before the second exception is sent.
            AppDriver.Start(Data_Folder);
            var Sent = new System.InvalidOperationException("on");
            CoreB7.debug.CoreExceptionHandler.SentryException(Sent);
            Assert.Same(Sent, Assert.Single(Services.Sentry.SentrySdk.Captured));
        }

        [Fact]
        public void Advertice_switch_off_keeps_the_promo_layer_away()
        {
            string Data_Folder = AppDriver.Start();
            General_Switch("Advertice").On = false;
            // Saved start count for the next start; with the switch off, no layer may be open
            // after it.
            CoreRun.Save<int>("App_Start_Count", 4);
            AppDriver.Start(Data_Folder);
            Assert.IsType<pageMain>(AppDriver.Current_Page);
            Assert.Empty(CoreViewmodel.CoreLayerNavigation_Instance.Open_Layers);
        }

        [Fact]
        public void Personalized_ads_switch_is_handed_to_each_ad_request()
        {
            string Data_Folder = AppDriver.Start();
            General_Switch("Ads_Personalized").On = true;
            CoreRun.Save<int>("App_Start_Count", 1);
            Services.Ads.AdNetwork.Reset();
            AppDriver.Start(Data_Folder);
            Assert.True(AdsTests.Has_Banner(pageMain.thisMain) && Services.Ads.AdNetwork.InterstitialShowCount == 1);
            // Each recorded ad request carries the switch. This start makes three requests, all
            // true; after switching off and restarting, two requests, both false.
            Assert.Equal(new[] { true, true, true }, Services.Ads.AdNetwork.Personalized);

            General_Switch("Ads_Personalized").On = false;
            Services.Ads.AdNetwork.Reset();
            AppDriver.Start(Data_Folder);
            Assert.True(AdsTests.Has_Banner(pageMain.thisMain));
            Assert.Equal(new[] { false, false }, Services.Ads.AdNetwork.Personalized);
        }
    }
}

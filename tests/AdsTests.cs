using System.Linq;
using AiForms.Renderers;
using BMI_CAPP.ic_page;
using CoreB7;
using CoreB7.layer;
using Services.Ads;
using Services.Billing;
using Xamarin.Forms;
using Xunit;

namespace BMI.Tests
{
    public class AdsTests
    {
        /// <summary>
        /// The banner is in place as soon as the page is built; the ad network takes it only on the
        /// main thread.
        /// </summary>
        internal static bool Has_Banner(Page Page)
        {
            var Banner_Layout = AppDriver.View<StackLayout>(Page, "AdBannerLayout");
            // Both parts matter: removing ads detaches the whole layout, which the second test
            // checks through a null Parent, so an AdsBanner child alone would not prove the banner
            // is shown.
            return Banner_Layout.Children.OfType<AdsBanner>().Any() && Banner_Layout.Parent != null;
        }

        /// <summary>
        /// True while any menu item has the id menu_noads; a bought restore must remove that entry.
        /// </summary>
        static bool Menu_Has_No_Ads() => CoreViewmodel.CoreMenu_Instance.MenuList.SelectMany(Section => Section).Any(Item => Item.Id == "menu_noads");

        [Fact]
        public void Unpaid_remove_ads_and_restore_keep_the_ads()
        {
            // Reset first, so that IsStarted below proves this start ran the network.
            AdNetwork.Reset();
            StoreBilling.ResetForTest();
            AppDriver.Start();
            Assert.True(AdNetwork.IsStarted && Has_Banner((pageMain)AppDriver.Current_Page));

            ((IMenuItemController)pageMain.thisMain.ToolbarItems.Single()).Activate();
            Assert.Equal("The purchase was not completed.", AppDriver.Answer(true));
            CoreMenu.Navigate_To("menu_noads");
            Assert.Equal("The purchase was not completed.", AppDriver.Answer(true));
            var Settings = AppDriver.Open<pageSettings>("menu_settings");
            Assert.True(MenuSettingsTests.Tap(Settings, "menu_restore_noads"));
            Assert.Equal("No purchase was found to restore.", AppDriver.Answer(true));

            // The toolbar item and the menu entry each make one request; the restore adds none.
            Assert.Equal(new[] { "YOUR_PLAY_STORE_PACKAGE.noads1", "YOUR_PLAY_STORE_PACKAGE.noads1" }, StoreBilling.PurchaseRequests);
            Assert.True(Has_Banner(pageMain.thisMain) && Menu_Has_No_Ads() && AppDriver.View<ButtonCell>(Settings, "Remove_Ads_Button").IsVisible);
        }

        [Fact]
        public void Bought_restore_removes_banner_toolbar_menu_entry_and_settings_button()
        {
            StoreBilling.ResetForTest();
            try
            {
                string Data_Folder = AppDriver.Start();
                var Main = (pageMain)AppDriver.Current_Page;
                Assert.True(Has_Banner(Main) && Main.ToolbarItems.Count == 1);
                var Settings = AppDriver.Open<pageSettings>("menu_settings");
                // This bare id is marked bought while purchase requests carry the package prefix,
                // yet the assertions below require the restore to count it.
                StoreBilling.SetBoughtForTest("noads1");
                MenuSettingsTests.Tap(Settings, "menu_restore_noads");

                Assert.Empty(Xamarin.Forms.Platform.Android.Host.Alerts);
                Assert.True(AppDriver.View<StackLayout>(Main, "AdBannerLayout").Parent == null && Main.ToolbarItems.Count == 0);
                Assert.False(Menu_Has_No_Ads() || AppDriver.View<ButtonCell>(Settings, "Remove_Ads_Button").IsVisible);

                // The restart reuses the same data folder, so the bought state must survive it.
                AppDriver.Start(Data_Folder);
                Assert.False(AppDriver.View<StackLayout>(AppDriver.Current_Page, "AdBannerLayout").Parent != null || Menu_Has_No_Ads());
            }
            finally
            {
                StoreBilling.ResetForTest();
            }
        }

        [Fact]
        public void Promo_layer_every_fifth_start_interstitial_on_other_even_starts()
        {
            string Data_Folder = AppDriver.Start();
            // By the test's name, the restart below is the fifth start and must open the Rating
            // promo layer instead of the main page.
            CoreRun.Save<int>("App_Start_Count", 4);
            AppDriver.Start(Data_Folder);
            var Layer = Assert.IsType<layerPromo>(AppDriver.Current_Page);
            Assert.Equal("Rating", Layer.Layer_Name);
            AppDriver.Click(Layer, "Layer_Action_Button");
            Assert.Equal("market://details?id=YOUR_PLAY_STORE_PACKAGE", Xamarin.Essentials.Launcher.Opened.Last());

            // Read before the start because this test does not reset AdNetwork, and other tests
            // add to the count.
            int Shown = AdNetwork.InterstitialShowCount;
            AppDriver.Start(Data_Folder);
            AppDriver.Open<pageMain>("menu_home");
            Assert.Equal(Shown + 1, AdNetwork.InterstitialShowCount);
            Assert.IsType<pageMain>(AppDriver.Current_Page);
        }
    }
}

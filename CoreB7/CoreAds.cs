using Xamarin.Forms;
using CoreB7.debug;

namespace CoreB7
{
    /// <summary>
    /// Whether ads, and the toolbar and menu entries that sell their removal, are shown.
    /// </summary>
    public static class CrossCoreAds
    {
        public static bool HideAds()
        {
            return CoreBilling.Purchase_No_Ads() || !CoreRun.Get<bool>("Ads_Allowed_Show");
        }

        public static bool HideToolbarAndMenu()
        {
            return CoreBilling.Purchase_No_Ads();
        }
    }

    /// <summary>
    /// A banner of the ad network.
    /// </summary>
    public class AdsBanner : ContentView
    {
    }

    public static class CoreAdsHelper
    {
        public static void Start()
        {
            CoreLog.debug("CoreAdsHelper Start", false);
        }
    }

    /// <summary>
    /// The no-ads purchase through the store's billing.
    /// </summary>
    public static class CoreBilling
    {
        public static bool Purchase_No_Ads()
        {
            return CoreRun.Get<bool>("Purchase_No_Ads");
        }

        public static void Buy_No_Ads()
        {
        }

        public static void Restore_No_Ads()
        {
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Services.Ads;
using Services.Billing;
using CoreB7.config;
using CoreB7.debug;
using CoreB7.helper;
using CoreB7.interfaces;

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
    /// A banner of the ad network: the platform's banner unit is loaded when it is created. Each
    /// request to the ad network says whether the user allows personalized ads (Ads_Personalized).
    /// </summary>
    public class AdsBanner : ContentView
    {
        public AdsBanner()
        {
            string Ad_Unit_Id = CoreAdsHelper.Platform_Unit(CoreAdsConfig.Admob_Banner_AdUnitId_Android, CoreAdsConfig.Admob_Banner_AdUnitId_iOS);
            bool Personalized = CoreRun.Get<bool>("Ads_Personalized");
            CoreLog.debug("AdsBanner load " + Ad_Unit_Id + " personalized " + Personalized, false);
            AdNetwork.LoadBanner(Ad_Unit_Id, Personalized);
        }
    }

    public static class CoreAdsHelper
    {
        /// <summary>
        /// Starts the ad network once the core run has started.
        /// </summary>
        public static void Start()
        {
            bool Personalized = CoreRun.Get<bool>("Ads_Personalized");
            CoreLog.debug("CoreAdsHelper Start personalized " + Personalized, false);
            AdNetwork.Start(Platform_Unit(CoreAdsConfig.Admob_Banner_AdUnitId_Android, CoreAdsConfig.Admob_Banner_AdUnitId_iOS), Personalized);
        }

        /// <summary>
        /// A full-screen ad of the platform's interstitial unit.
        /// </summary>
        public static void Show_Interstitial()
        {
            string Ad_Unit_Id = Platform_Unit(CoreAdsConfig.Admob_Interstitial_AdUnitId_Android, CoreAdsConfig.Admob_Interstitial_AdUnitId_iOS);
            bool Personalized = CoreRun.Get<bool>("Ads_Personalized");
            CoreLog.debug("CoreAdsHelper Show_Interstitial " + Ad_Unit_Id + " personalized " + Personalized, false);
            AdNetwork.ShowInterstitial(Ad_Unit_Id, Personalized);
        }

        internal static string Platform_Unit(string Ad_Unit_Android, string Ad_Unit_iOS)
        {
            return CoreConfig.Operation_System == CoreDevice.iOS ? Ad_Unit_iOS : Ad_Unit_Android;
        }
    }

    /// <summary>
    /// The no-ads purchase through the store's billing. It is stored only when the store answers
    /// that one of CoreBillingConfig.No_Ads_Billing_ID_List is bought.
    /// </summary>
    public static class CoreBilling
    {
        public static bool Purchase_No_Ads()
        {
            return CoreRun.Get<bool>("Purchase_No_Ads");
        }

        public static async void Buy_No_Ads()
        {
            CoreLog.debug("CoreBilling Buy_No_Ads", false);
            try
            {
                if (await StoreBilling.PurchaseAsync(CoreBillingConfig.No_Ads_Billing_ID_List.First()))
                {
                    Has_Bought();
                }
                else
                {
                    CoreAlert.Dialog(Translator.Instance["Purchase_Not_Completed"]);
                }
            }
            catch (Exception ex)
            {
                CoreExceptionHandler.SentryException(ex);
            }
        }

        public static async void Restore_No_Ads()
        {
            CoreLog.debug("CoreBilling Restore_No_Ads", false);
            try
            {
                IReadOnlyList<string> Purchases = await StoreBilling.GetPurchasesAsync();
                if (Purchases.Any(Product_Id => CoreBillingConfig.No_Ads_Billing_ID_List.Contains(Product_Id)))
                {
                    Has_Bought();
                }
                else
                {
                    CoreAlert.Dialog(Translator.Instance["Purchase_Restored_None"]);
                }
            }
            catch (Exception ex)
            {
                CoreExceptionHandler.SentryException(ex);
            }
        }

        /// <summary>
        /// Stores the purchase and removes the ads and what sells their removal.
        /// </summary>
        static void Has_Bought()
        {
            CoreLog.debug("CoreBilling Has_Bought", false);
            CoreRun.Save<bool>("Purchase_No_Ads", true);
            DependencyService.Get<IPage_Manager>().Hide_All_Ads(true);
            CoreAlert.Snackbar(Translator.Instance["Purchase_Thanks"], 2000);
        }
    }
}

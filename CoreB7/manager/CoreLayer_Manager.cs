using System;
using CoreB7.debug;
using CoreB7.helper;
using CoreB7.layer;

namespace CoreB7.manager
{
    /// <summary>
    /// Shows at most one promo layer that is due when a page appears, once per app start: every
    /// fifth start one of the promo layers in turn (rating, registration, app recommendations,
    /// no-ads) while the user allows advertising (Mobile_Device_Allowed_Commercial), on the other
    /// even starts an interstitial ad. A layer whose flag is off, or that does not apply (signed
    /// in, ads removed), is not shown. Layer_Facebook_Show has no layer of its own; the app keeps
    /// it off.
    /// </summary>
    public class CoreLayer_Manager
    {
        public bool Layer_Rating_Show { get; set; }
        public bool Layer_User_Reg_Show { get; set; }
        public bool Layer_Facebook_Show { get; set; }
        public bool Layer_App_Recommendations_Show { get; set; }
        public bool Layer_No_Ads_Show { get; set; }
        public bool Layer_Interstitial_Show { get; set; }

        public void Init()
        {
            try
            {
                int App_Start_Count = CoreRun.Get<int>("App_Start_Count");
                if (CoreRun.Get<int>("Layer_Start_Count_Checked") == App_Start_Count)
                {
                    return;
                }
                CoreRun.Save<int>("Layer_Start_Count_Checked", App_Start_Count);
                CoreLog.debug("CoreLayer_Manager Init App_Start_Count " + App_Start_Count, false);
                LayerPage Layer = null;
                if (App_Start_Count % 5 == 0)
                {
                    if (!CoreRun.Get<bool>("Mobile_Device_Allowed_Commercial"))
                    {
                        return;
                    }
                    switch (App_Start_Count / 5 % 4)
                    {
                        case 1:
                            Layer = Layer_Rating_Show ? new layerPromo("Rating", "Layer_Rating_Button", "menu_app_rating") : null;
                            break;
                        case 2:
                            Layer = Layer_User_Reg_Show && String.IsNullOrEmpty(CoreRun.Get<string>("User_Login")) ? new layerPromo("User_Reg", "Nav_User_Login", "menu_user_login") : null;
                            break;
                        case 3:
                            Layer = Layer_App_Recommendations_Show ? new layerPromo("App_Recommendations", "Nav_App_Recommendations", "menu_app_recommendations") : null;
                            break;
                        default:
                            Layer = Layer_No_Ads_Show && !CrossCoreAds.HideToolbarAndMenu() ? new layerPromo("No_Ads", "Remove_Ads", "menu_noads") : null;
                            break;
                    }
                }
                else if (App_Start_Count % 2 == 0 && Layer_Interstitial_Show && !CrossCoreAds.HideAds())
                {
                    CoreAdsHelper.Show_Interstitial();
                }
                if (Layer != null)
                {
                    CoreViewmodel.CoreLayerNavigation_Instance.Open(Layer);
                }
            }
            catch (Exception ex)
            {
                CoreExceptionHandler.SentryException(ex);
            }
        }
    }
}

/*
 * Builds the settings page, publishes its remove-ads button through a static field, hides that
 * button when CrossCoreAds.HideToolbarAndMenu() is true, and binds an onClickPageChange instance;
 * setup exceptions go to CoreExceptionHandler.SentryException.
 */
using AiForms.Renderers;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BMI_CAPP.ic_event;
using System.Net.Http;
using CoreB7;
using CoreB7.helper;
using CoreB7.debug;

namespace BMI_CAPP.ic_page{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class pageSettings : ContentPage{
        /// <summary>
        /// Static, so it holds the button of the most recently constructed page.
        /// </summary>
        public static ButtonCell this_Settings_Remove_Ads_Button;
        public pageSettings(){
            try
            {
                InitializeComponent();

                // Must follow InitializeComponent, which creates Remove_Ads_Button from the XAML.
                this_Settings_Remove_Ads_Button = Remove_Ads_Button;

                if(CrossCoreAds.HideToolbarAndMenu()){
                    Remove_Ads_Button.IsVisible = false;
                }

                BindingContext = new onClickPageChange();
            }
            catch(Exception e){CoreExceptionHandler.SentryException(e, true);}
        }
    }
}

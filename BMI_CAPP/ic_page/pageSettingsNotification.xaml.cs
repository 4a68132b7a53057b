/*
 * Builds the notification settings page and binds it to the shared CoreRun_Instance view model,
 * reporting construction errors instead of throwing them.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using CoreB7.debug;
using CoreB7.helper;

namespace BMI_CAPP.ic_page
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class pageSettingsNotification : ContentPage
    {

        public pageSettingsNotification()
        {
            try
            {

                CoreLog.debug("pageSettingsNotification initial", false);
                InitializeComponent();

                BindingContext = CoreB7.CoreViewmodel.CoreRun_Instance;

            }
            catch (Exception ex)
            {
                // The error is reported and then swallowed, so the constructor returns even if
                // layout or binding setup failed part way.
                CoreExceptionHandler.SentryException(ex, true);
            }
        }
    }
}

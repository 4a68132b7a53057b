/*
 * Shows a popup layer confirming a save. Tapping the close control dismisses it, and clicking any
 * busy-indicator button closes it too, first opening the stats menu when that button is
 * Layer_Show_Stats.
 */
using System;
using CoreB7;
using CoreB7.debug;
using CoreB7.helper;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BMI_CAPP.ic_layer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class layerHasSavedToDB : LayerPage
    {
        public layerHasSavedToDB()
        {
            InitializeComponent();
        }
        void OnTapped(object sender, EventArgs e)
        {
            CoreLog.debug("layerHasSavedToDB click on " + sender, false);
            // Other tapped senders are only logged and leave the layer open.
            if (sender == Layer_Close_Button) { CoreViewmodel.CoreLayerNavigation_Instance.Close(this); }
        }

        private async void ButtonWithBusyIndicator_Clicked(object sender, EventArgs e)
        {
            ButtonWithBusyIndicator s = sender as ButtonWithBusyIndicator;
            CoreLog.debug("layerHasSavedToDB ButtonWithBusyIndicator_Clicked start " + s.Id, false);
            if (sender == Layer_Show_Stats) { CoreMenu.Navigate_To("menu_bmi_stats"); }
            
            // Runs for every busy-indicator button, after any navigation, so the layer is always
            // dismissed.
            CoreViewmodel.CoreLayerNavigation_Instance.Close(this);
            
            CoreLog.debug("layerHasSavedToDB ButtonWithBusyIndicator_Clicked end " + s.Id, false);
        }
    }
}

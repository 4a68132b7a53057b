/*
 * Builds a general settings page whose language button opens a language-change layer through the
 * shared navigation instance, then binds the page to the shared run instance.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using CoreB7.layer;
using static CoreB7.CoreViewmodel;


namespace BMI_CAPP.ic_page
{
    public partial class pageSettingsGeneral : ContentPage
    {
        /// <summary>
        /// Static, so every page instance shares one list; the setter swaps the list reference
        /// rather than its contents.
        /// </summary>
        static List<string> LanguageItemsSource_Origin = new List<string>();

        internal static List<string> LanguageItemsSource
        {
            get => LanguageItemsSource_Origin;
            set => LanguageItemsSource_Origin = value;
        }

        public pageSettingsGeneral()
        {
            InitializeComponent();
            NavigationPage.SetHasBackButton(this, true);

            // The string parameter is discarded, so any command parameter opens the same layer.
            Command<string> Language_Change_Command = new Command<string>(async _ =>
            {
                CoreB7.CoreViewmodel.CoreLayerNavigation_Instance.Open(new layerLanguage_Change());
            });

            Language_Change.Command = Language_Change_Command;

            BindingContext = CoreRun_Instance;
        }
    }
}

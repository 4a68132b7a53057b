/*
 * Shows CoreConfig.Language_Possible in a tappable list inside a layer. A tap passes the item's
 * key to Language_Change. Language_Change saves it as Language_Selected, lets the page manager
 * prepare, applies the culture and closes this layer, and only then rebuilds the menu and the
 * default page. A tapped item that is not a KeyValuePair<string, string> is ignored.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using CoreB7.config;
using CoreB7.debug;
using CoreB7.helper;
using CoreB7.interfaces;

namespace CoreB7.layer
{
    /// <summary>
    /// Lists the offered languages; choosing one switches the app's language.
    /// </summary>
    public class layerLanguage_Change : LayerPage
    {
        public ListView Language_ListView;

        public layerLanguage_Change()
        {
            CloseWhenBackgroundIsClicked = true;
            Language_ListView = new ListView
            {
                ItemsSource = CoreConfig.Language_Possible,
                ItemTemplate = new DataTemplate(() =>
                {
                    var Cell = new TextCell();
                    // Each cell shows the pair's Value, while its Key is what gets saved and
                    // applied.
                    Cell.SetBinding(TextCell.TextProperty, "Value");
                    return Cell;
                })
            };
            Language_ListView.ItemTapped += (sender, e) =>
            {
                if (e.Item is KeyValuePair<string, string> Language)
                {
                    Language_Change(Language.Key);
                }
            };
            ContentToPrepare = new Frame
            {
                Content = new StackLayout
                {
                    Children =
                    {
                        new Label { FontSize = 18, FontAttributes = FontAttributes.Bold, Text = Translator.Instance["Layer_Language_Title"] },
                        Language_ListView
                    }
                }
            };
        }

        /// <summary>
        /// Stores the language, switches texts and number formats to it, and rebuilds the menu and
        /// the pages so they show it.
        /// </summary>
        void Language_Change(string Language)
        {
            CoreLog.debug("layerLanguage_Change Language_Change " + Language, false);
            try
            {
                // The language is stored before Lang_Changed_Before and Set_Culture run, and
                // before the layer closes.
                CoreRun.Save<string>("Language_Selected", Language);
                IPage_Manager Page_Manager = DependencyService.Get<IPage_Manager>();
                Page_Manager.Lang_Changed_Before();
                CoreRun.Set_Culture();
                // The layer is closed before the menu and the flyout's default page are rebuilt
                // with Reset_All_Content set to true.
                CoreViewmodel.CoreLayerNavigation_Instance.Close(this);
                Page_Manager.Create_Menu();
                Page_Manager.Check_Flyout_Default_Page(true);
            }
            catch (System.Exception ex)
            {
                // A failure is reported and swallowed, and any step done before it stays done, for
                // example the saved language.
                CoreExceptionHandler.SentryException(ex);
            }
        }
    }
}

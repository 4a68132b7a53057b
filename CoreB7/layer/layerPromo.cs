/*
 * Builds a promo layer from three keys. Layer_Name picks the title and text translations,
 * Button_Text_Key gives the action button's caption, and Page_Navigation_Name is the menu target.
 * Both buttons close this layer through CoreLayerNavigation_Instance, and the action button then
 * calls CoreMenu.Navigate_To.
 */
using Xamarin.Forms;
using CoreB7.debug;
using CoreB7.helper;

namespace CoreB7.layer
{
    /// <summary>
    /// A promo layer: the texts Layer_{Layer_Name}_Title and _Text, a button that opens the menu
    /// entry it promotes, and a close button.
    /// </summary>
    public class layerPromo : LayerPage
    {
        public string Layer_Name { get; }
        public ButtonWithBusyIndicator Layer_Action_Button;
        public ButtonWithBusyIndicator Layer_Close_Button;

        public layerPromo(string Layer_Name, string Button_Text_Key, string Page_Navigation_Name)
        {
            CoreLog.debug("layerPromo " + Layer_Name, false);
            this.Layer_Name = Layer_Name;
            // Tapping the background also closes the layer, so there are three ways to close it.
            CloseWhenBackgroundIsClicked = true;
            Layer_Action_Button = new ButtonWithBusyIndicator { Text = Translator.Instance[Button_Text_Key] };
            // Page_Navigation_Name is captured by this handler and is not kept on the instance,
            // unlike Layer_Name.
            Layer_Action_Button.ButtonClicked += (sender, e) =>
            {
                CoreViewmodel.CoreLayerNavigation_Instance.Close(this);
                CoreMenu.Navigate_To(Page_Navigation_Name);
            };
            Layer_Close_Button = new ButtonWithBusyIndicator { Text = Translator.Instance["Close"] };
            Layer_Close_Button.ButtonClicked += (sender, e) => CoreViewmodel.CoreLayerNavigation_Instance.Close(this);
            ContentToPrepare = new Frame
            {
                Content = new StackLayout
                {
                    Children =
                    {
                        new Label { FontSize = 18, FontAttributes = FontAttributes.Bold, HorizontalTextAlignment = TextAlignment.Center, Text = Translator.Instance["Layer_" + Layer_Name + "_Title"] },
                        new Label { FontSize = 18, HorizontalTextAlignment = TextAlignment.Center, Text = Translator.Instance["Layer_" + Layer_Name + "_Text"] },
                        Layer_Action_Button,
                        Layer_Close_Button
                    }
                }
            };
        }
    }
}

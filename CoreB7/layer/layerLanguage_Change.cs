using CoreB7.helper;

namespace CoreB7.layer
{
    /// <summary>
    /// Lists the offered languages; choosing one switches the app's language.
    /// </summary>
    public class layerLanguage_Change : LayerPage
    {
    }
}

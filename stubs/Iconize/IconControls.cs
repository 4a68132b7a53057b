// Stand-in for Plugin.Iconize's IconImage and IconButton: they keep the icon name and colour; nothing is drawn.
using Xamarin.Forms;

namespace Plugin.Iconize
{
    public class IconImage : Image
    {
        public static readonly BindableProperty IconProperty =
            BindableProperty.Create(nameof(Icon), typeof(string), typeof(IconImage), null);

        public static readonly BindableProperty IconColorProperty =
            BindableProperty.Create(nameof(IconColor), typeof(Color), typeof(IconImage), Color.Default);

        public string Icon
        {
            get => (string)GetValue(IconProperty);
            set => SetValue(IconProperty, value);
        }

        public Color IconColor
        {
            get => (Color)GetValue(IconColorProperty);
            set => SetValue(IconColorProperty, value);
        }
    }

    /// <summary>A button whose Text is an icon name such as "fas-venus".</summary>
    public class IconButton : Button
    {
    }
}

/*
 * Xamarin.Forms building blocks for the core's pages. They are a button that shows a spinner and
 * is disabled while its click handlers run, an entry that rolls back text that is not a decimal
 * number, a dimmed modal layer that closes through CoreLayerNavigation, and helpers that turn
 * stored person pictures into image sources. LayerPage takes part in the navigation of
 * CoreViewmodel.cs: a tap on its background calls Close on the shared navigator.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace CoreB7.helper
{
    /// <summary>
    /// A button that shows a busy indicator while its click is handled. ButtonClicked is raised with
    /// this control as sender.
    /// </summary>
    public class ButtonWithBusyIndicator : ContentView
    {
        /// <summary>
        /// Each change callback copies the new value onto the inner Button or Indicator. Callbacks
        /// run only when a value differs from the current one, so a default such as radius 7 is not
        /// copied to the inner button.
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(ButtonWithBusyIndicator), "", propertyChanged: (b, o, n) => ((ButtonWithBusyIndicator)b).Button.Text = (string)n);
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(ButtonWithBusyIndicator), Color.Default, propertyChanged: (b, o, n) => ((ButtonWithBusyIndicator)b).Button.TextColor = (Color)n);
        public static readonly BindableProperty ButtonBgColorProperty = BindableProperty.Create(nameof(ButtonBgColor), typeof(Color), typeof(ButtonWithBusyIndicator), Color.Default, propertyChanged: (b, o, n) => ((ButtonWithBusyIndicator)b).Button.BackgroundColor = (Color)n);
        public static readonly BindableProperty BorderRadiusProperty = BindableProperty.Create(nameof(BorderRadius), typeof(int), typeof(ButtonWithBusyIndicator), 7, propertyChanged: (b, o, n) => ((ButtonWithBusyIndicator)b).Button.CornerRadius = (int)n);
        /// <summary>
        /// The value becomes the spinner's Color, not a background.
        /// </summary>
        public static readonly BindableProperty ActivityIndicatorBackgroundColorProperty = BindableProperty.Create(nameof(ActivityIndicatorBackgroundColor), typeof(Color), typeof(ButtonWithBusyIndicator), Color.Default, propertyChanged: (b, o, n) => ((ButtonWithBusyIndicator)b).Indicator.Color = (Color)n);
        /// <summary>
        /// No change callback: Command is read at the moment of each click.
        /// </summary>
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(ButtonWithBusyIndicator));

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public Color ButtonBgColor { get => (Color)GetValue(ButtonBgColorProperty); set => SetValue(ButtonBgColorProperty, value); }
        public int BorderRadius { get => (int)GetValue(BorderRadiusProperty); set => SetValue(BorderRadiusProperty, value); }
        public Color ActivityIndicatorBackgroundColor { get => (Color)GetValue(ActivityIndicatorBackgroundColorProperty); set => SetValue(ActivityIndicatorBackgroundColorProperty, value); }
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }

        public event EventHandler ButtonClicked;

        public Button Button { get; }
        public ActivityIndicator Indicator { get; } = new ActivityIndicator { IsVisible = false, IsRunning = false };

        public ButtonWithBusyIndicator()
        {
            Button = new Button();
            // Without a running Application, or without that resource key, the button keeps the
            // platform's default look.
            if (Application.Current != null && Application.Current.Resources.TryGetValue("Button_With_Busy_Indicator_Button", out object Button_Style))
            {
                Button.Style = (Style)Button_Style;
            }
            Button.Clicked += (sender, e) =>
            {
                // The button is disabled before the handlers run, so a second tap cannot start
                // another click while one is handled.
                Indicator.IsVisible = Indicator.IsRunning = true;
                Button.IsEnabled = false;
                try
                {
                    // ButtonClicked runs before Command, and CanExecute is checked again on every
                    // click.
                    ButtonClicked?.Invoke(this, e);
                    if (Command != null && Command.CanExecute(null))
                    {
                        Command.Execute(null);
                    }
                }
                finally
                {
                    Indicator.IsVisible = Indicator.IsRunning = false;
                    // Runs in a finally, so it also runs when a handler throws. The button's
                    // enabled state is taken from this control's IsEnabled, so a disabled control
                    // keeps its button disabled.
                    Button.IsEnabled = IsEnabled;
                }
            };
            // Both views share one grid cell, so the spinner is drawn over the button.
            Content = new Grid { Children = { Button, Indicator } };
        }

        /// <summary>
        /// Presses the button, as a tap on it does.
        /// </summary>
        public void Click()
        {
            ((IButtonController)Button).SendClicked();
        }
    }

    /// <summary>
    /// An entry for decimal numbers: text with anything but digits, one separator and a leading minus
    /// is not taken.
    /// </summary>
    public class DecEntry : Entry
    {
        public DecEntry()
        {
            Keyboard = Keyboard.Numeric;
            TextChanged += (sender, e) =>
            {
                string Text_New = e.NewTextValue ?? "";
                // "-12,5" passes: trimming minus signs gives "12,5", with one separator and the
                // last minus at index 0. "--5" fails because the last minus is at index 1. An
                // empty text passes.
                bool Is_Decimal = Text_New.TrimStart('-').All(c => Char.IsDigit(c) || c == '.' || c == ',')
                    && Text_New.Count(c => c == '.' || c == ',') <= 1 && Text_New.LastIndexOf('-') <= 0;
                if (!Is_Decimal)
                {
                    // Restoring the old text raises TextChanged again with text that already
                    // passed, so a rejected keystroke simply disappears.
                    Text = e.OldTextValue;
                }
            };
        }
    }

    /// <summary>
    /// A layer shown over the current page: ContentToPrepare is placed at the given position over a
    /// dimmed background; a tap on the background closes it when CloseWhenBackgroundIsClicked.
    /// </summary>
    public class LayerPage : ContentPage
    {
        public static readonly BindableProperty ContentToPrepareProperty = BindableProperty.Create(nameof(ContentToPrepare), typeof(View), typeof(LayerPage), propertyChanged: (b, o, n) => ((LayerPage)b).Prepare());

        public View ContentToPrepare { get => (View)GetValue(ContentToPrepareProperty); set => SetValue(ContentToPrepareProperty, value); }
        public bool CloseWhenBackgroundIsClicked { get; set; }
        public LayoutOptions HorizontalPosition { get; set; } = LayoutOptions.Center;
        public LayoutOptions VerticalPosition { get; set; } = LayoutOptions.Center;

        public LayerPage()
        {
            BackgroundColor = Color.FromRgba(0, 0, 0, 0.5);
        }

        /// <summary>
        /// Runs on every change of ContentToPrepare and builds a fresh grid. The positions are read
        /// at that moment, so set them before ContentToPrepare. Null content leaves only the
        /// tappable background.
        /// </summary>
        void Prepare()
        {
            var Background_Tap = new TapGestureRecognizer();
            Background_Tap.Tapped += (sender, e) =>
            {
                // The flag is read at tap time, so it can be changed while the layer is open.
                if (CloseWhenBackgroundIsClicked)
                {
                    CoreViewmodel.CoreLayerNavigation_Instance.Close(this);
                }
            };
            var Background = new Grid();
            Background.GestureRecognizers.Add(Background_Tap);
            if (ContentToPrepare != null)
            {
                ContentToPrepare.HorizontalOptions = HorizontalPosition;
                ContentToPrepare.VerticalOptions = VerticalPosition;
                Background.Children.Add(ContentToPrepare);
            }
            Content = Background;
        }
    }

    /// <summary>
    /// Person pictures: a stored default image name, or a picture stored as base64 text.
    /// </summary>
    public static class CorePictureHelper
    {
        public static bool Is_Default(string Picture)
        {
            // A null picture throws rather than returning false.
            return Picture.StartsWith("default_user_", StringComparison.Ordinal);
        }

        public static ImageSource ToImageSource(string Picture_Base64)
        {
            // Invalid base64 throws FormatException here; the bytes are decoded once, and each
            // load of the image reads them through a new stream.
            byte[] Bytes = Convert.FromBase64String(Picture_Base64);
            return ImageSource.FromStream(() => new System.IO.MemoryStream(Bytes));
        }

        public static ImageSource Default_User_By_Sex_ImageSource(string Sex)
        {
            // "w" and "m" pick their own image; any other value, null included, gets
            // default_user_d.png.
            return ImageSource.FromFile(Sex == "w" ? "default_user_w.png" : Sex == "m" ? "default_user_m.png" : "default_user_d.png");
        }
    }
}

using System;
using System.ComponentModel;
using System.Globalization;
using System.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CoreB7.config;

namespace CoreB7.helper
{
    /// <summary>
    /// Texts by key: the project's resources first, then the core's own. Bindings to [Key] follow a
    /// language change, since changing Culture raises PropertyChanged for the indexer.
    /// </summary>
    public class Translator : INotifyPropertyChanged
    {
        public static Translator Instance { get; } = new Translator();

        static readonly ResourceManager ResourceManagerCore = new ResourceManager("CoreB7.CoreResources", typeof(Translator).Assembly);

        CultureInfo culture = CultureInfo.CurrentUICulture;

        public event PropertyChangedEventHandler PropertyChanged;

        public CultureInfo Culture
        {
            get => culture;
            set
            {
                culture = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Item[]"));
            }
        }

        /// <summary>
        /// A key that no resource holds comes back as the key itself.
        /// </summary>
        public string this[string Key]
        {
            get
            {
                if (String.IsNullOrEmpty(Key))
                {
                    return "";
                }
                string Text = CoreConfig.ResourceManagerProject?.Value.GetString(Key, culture);
                return Text ?? ResourceManagerCore.GetString(Key, culture) ?? Key;
            }
        }
    }

    /// <summary>
    /// XAML markup {Translate Key}: a binding to the Translator's text for the key.
    /// </summary>
    [ContentProperty(nameof(Text))]
    public class TranslateExtension : IMarkupExtension<BindingBase>
    {
        public string Text { get; set; }

        public BindingBase ProvideValue(IServiceProvider serviceProvider)
        {
            return new Binding($"[{Text}]", BindingMode.OneWay, source: Translator.Instance);
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider)
        {
            return ProvideValue(serviceProvider);
        }
    }
}

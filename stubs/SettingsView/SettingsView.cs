// Stand-in for AiForms.SettingsView: a view holding sections of cells that bind, keep values and run their commands; nothing is drawn.
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace AiForms.Renderers
{
    /// <summary>
    /// AiForms' SettingsView is a TableView; this stub is a plain View that holds the sections
    /// itself and pushes its BindingContext down to them and their cells.
    /// </summary>
    [ContentProperty(nameof(Sections))]
    public class SettingsView : View
    {
        public static readonly BindableProperty HasUnevenRowsProperty = Create<bool>(nameof(HasUnevenRows), false);
        public static readonly BindableProperty SeparatorColorProperty = Create<Color>(nameof(SeparatorColor), Color.Default);
        public static readonly BindableProperty HeaderBackgroundColorProperty = Create<Color>(nameof(HeaderBackgroundColor), Color.Default);
        public static readonly BindableProperty CellBackgroundColorProperty = Create<Color>(nameof(CellBackgroundColor), Color.Default);
        public static readonly BindableProperty CellTitleColorProperty = Create<Color>(nameof(CellTitleColor), Color.Default);
        public static readonly BindableProperty CellValueTextColorProperty = Create<Color>(nameof(CellValueTextColor), Color.Default);
        public static readonly BindableProperty CellTitleFontSizeProperty = Create<double>(nameof(CellTitleFontSize), -1.0);
        public static readonly BindableProperty CellValueTextFontSizeProperty = Create<double>(nameof(CellValueTextFontSize), -1.0);
        public static readonly BindableProperty CellDescriptionColorProperty = Create<Color>(nameof(CellDescriptionColor), Color.Default);
        public static readonly BindableProperty CellDescriptionFontSizeProperty = Create<double>(nameof(CellDescriptionFontSize), -1.0);
        public static readonly BindableProperty CellAccentColorProperty = Create<Color>(nameof(CellAccentColor), Color.Default);
        public static readonly BindableProperty SelectedColorProperty = Create<Color>(nameof(SelectedColor), Color.Default);
        public static readonly BindableProperty HeaderTextColorProperty = Create<Color>(nameof(HeaderTextColor), Color.Default);
        public static readonly BindableProperty HeaderFontSizeProperty = Create<double>(nameof(HeaderFontSize), -1.0);
        public static readonly BindableProperty FooterFontSizeProperty = Create<double>(nameof(FooterFontSize), -1.0);
        public static readonly BindableProperty FooterTextColorProperty = Create<Color>(nameof(FooterTextColor), Color.Default);

        static BindableProperty Create<T>(string name, T defaultValue) =>
            BindableProperty.Create(name, typeof(T), typeof(SettingsView), defaultValue);

        public SettingsView()
        {
            Sections = new ObservableCollection<Section>();
            Sections.CollectionChanged += OnSectionsChanged;
        }

        /// <summary>The sections, in order; XAML puts them directly inside the view.</summary>
        public ObservableCollection<Section> Sections { get; }

        public bool HasUnevenRows { get => (bool)GetValue(HasUnevenRowsProperty); set => SetValue(HasUnevenRowsProperty, value); }
        public Color SeparatorColor { get => (Color)GetValue(SeparatorColorProperty); set => SetValue(SeparatorColorProperty, value); }
        public Color HeaderBackgroundColor { get => (Color)GetValue(HeaderBackgroundColorProperty); set => SetValue(HeaderBackgroundColorProperty, value); }
        public Color CellBackgroundColor { get => (Color)GetValue(CellBackgroundColorProperty); set => SetValue(CellBackgroundColorProperty, value); }
        public Color CellTitleColor { get => (Color)GetValue(CellTitleColorProperty); set => SetValue(CellTitleColorProperty, value); }
        public Color CellValueTextColor { get => (Color)GetValue(CellValueTextColorProperty); set => SetValue(CellValueTextColorProperty, value); }
        public double CellTitleFontSize { get => (double)GetValue(CellTitleFontSizeProperty); set => SetValue(CellTitleFontSizeProperty, value); }
        public double CellValueTextFontSize { get => (double)GetValue(CellValueTextFontSizeProperty); set => SetValue(CellValueTextFontSizeProperty, value); }
        public Color CellDescriptionColor { get => (Color)GetValue(CellDescriptionColorProperty); set => SetValue(CellDescriptionColorProperty, value); }
        public double CellDescriptionFontSize { get => (double)GetValue(CellDescriptionFontSizeProperty); set => SetValue(CellDescriptionFontSizeProperty, value); }
        public Color CellAccentColor { get => (Color)GetValue(CellAccentColorProperty); set => SetValue(CellAccentColorProperty, value); }
        public Color SelectedColor { get => (Color)GetValue(SelectedColorProperty); set => SetValue(SelectedColorProperty, value); }
        public Color HeaderTextColor { get => (Color)GetValue(HeaderTextColorProperty); set => SetValue(HeaderTextColorProperty, value); }
        public double HeaderFontSize { get => (double)GetValue(HeaderFontSizeProperty); set => SetValue(HeaderFontSizeProperty, value); }
        public double FooterFontSize { get => (double)GetValue(FooterFontSizeProperty); set => SetValue(FooterFontSizeProperty, value); }
        public Color FooterTextColor { get => (Color)GetValue(FooterTextColorProperty); set => SetValue(FooterTextColorProperty, value); }

        void OnSectionsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
                foreach (Section s in e.OldItems) if (s.Parent == this) s.Parent = null;
            if (e.NewItems != null)
                foreach (Section s in e.NewItems) { s.Parent = this; SetInheritedBindingContext(s, BindingContext); }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            foreach (var s in Sections) SetInheritedBindingContext(s, BindingContext);
        }
    }

    /// <summary>A titled group of cells; XAML puts the cells directly inside it.</summary>
    [ContentProperty(nameof(Cells))]
    public class Section : Element
    {
        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(nameof(Title), typeof(string), typeof(Section), null);

        public static readonly BindableProperty FooterTextProperty =
            BindableProperty.Create(nameof(FooterText), typeof(string), typeof(Section), null);

        public Section()
        {
            Cells = new ObservableCollection<CellBase>();
            Cells.CollectionChanged += OnCellsChanged;
        }

        public ObservableCollection<CellBase> Cells { get; }

        public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
        public string FooterText { get => (string)GetValue(FooterTextProperty); set => SetValue(FooterTextProperty, value); }

        void OnCellsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
                foreach (CellBase c in e.OldItems) if (c.Parent == this) c.Parent = null;
            if (e.NewItems != null)
                foreach (CellBase c in e.NewItems) { c.Parent = this; SetInheritedBindingContext(c, BindingContext); }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            foreach (var c in Cells) SetInheritedBindingContext(c, BindingContext);
        }
    }
}

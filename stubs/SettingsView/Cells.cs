// Stand-in for AiForms.SettingsView's cells: they keep their bound values; ButtonCell/CommandCell run their command when tapped.
using System.Windows.Input;
using Xamarin.Forms;

namespace AiForms.Renderers
{
    /// <summary>
    /// Derives from Element here, whereas AiForms' CellBase is a Xamarin.Forms Cell, so Cell
    /// members such as Tapped, IsEnabled and ContextActions are absent from these cells.
    /// </summary>
    public abstract class CellBase : Element
    {
        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(nameof(Title), typeof(string), typeof(CellBase), null);

        public static readonly BindableProperty IsVisibleProperty =
            BindableProperty.Create(nameof(IsVisible), typeof(bool), typeof(CellBase), true);

        public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
        public bool IsVisible { get => (bool)GetValue(IsVisibleProperty); set => SetValue(IsVisibleProperty, value); }
    }

    /// <summary>A cell that runs Command with CommandParameter when tapped.</summary>
    public abstract class CommandCellBase : CellBase
    {
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(CommandCellBase), null);

        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(CommandCellBase), null);

        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }

        /// <summary>The user taps the cell: runs Command with CommandParameter when the cell is shown
        /// and the command can run. Returns whether it ran.</summary>
        public bool Tap()
        {
            // Tap is not an AiForms member; it stands in for the user's touch, which this stub,
            // having nothing drawn, cannot receive.
            var command = Command;
            var parameter = CommandParameter;
            if (!IsVisible || command == null || !command.CanExecute(parameter)) return false;
            command.Execute(parameter);
            return true;
        }
    }

    public class ButtonCell : CommandCellBase
    {
        public static readonly BindableProperty TitleAlignmentProperty =
            BindableProperty.Create(nameof(TitleAlignment), typeof(TextAlignment), typeof(ButtonCell), TextAlignment.Center);

        public static readonly BindableProperty IconSourceProperty =
            BindableProperty.Create(nameof(IconSource), typeof(ImageSource), typeof(ButtonCell), null);

        public TextAlignment TitleAlignment { get => (TextAlignment)GetValue(TitleAlignmentProperty); set => SetValue(TitleAlignmentProperty, value); }
        public ImageSource IconSource { get => (ImageSource)GetValue(IconSourceProperty); set => SetValue(IconSourceProperty, value); }
    }

    public class CommandCell : CommandCellBase
    {
        public static readonly BindableProperty ValueTextProperty =
            BindableProperty.Create(nameof(ValueText), typeof(string), typeof(CommandCell), null);

        public string ValueText { get => (string)GetValue(ValueTextProperty); set => SetValue(ValueTextProperty, value); }
    }

    public class SwitchCell : CellBase
    {
        public static readonly BindableProperty DescriptionProperty =
            BindableProperty.Create(nameof(Description), typeof(string), typeof(SwitchCell), null);

        public static readonly BindableProperty OnProperty =
            BindableProperty.Create(nameof(On), typeof(bool), typeof(SwitchCell), false, BindingMode.TwoWay);

        public string Description { get => (string)GetValue(DescriptionProperty); set => SetValue(DescriptionProperty, value); }

        /// <summary>The switch state; the user flips it by setting it (two-way with its binding).</summary>
        public bool On { get => (bool)GetValue(OnProperty); set => SetValue(OnProperty, value); }
    }
}

// Stand-in for Forms9Patch.Label: a Xamarin.Forms Label that keeps Lines and AutoFit; text is not fitted or drawn.
using Xamarin.Forms;

namespace Forms9Patch
{
    public enum AutoFit { None, Width, Lines }

    public class Label : Xamarin.Forms.Label
    {
        public static readonly BindableProperty LinesProperty =
            BindableProperty.Create(nameof(Lines), typeof(int), typeof(Label), 0);

        public static readonly BindableProperty AutoFitProperty =
            BindableProperty.Create(nameof(AutoFit), typeof(AutoFit), typeof(Label), AutoFit.None);

        /// <summary>Most lines to show; 0 means no limit.</summary>
        public int Lines { get => (int)GetValue(LinesProperty); set => SetValue(LinesProperty, value); }

        public AutoFit AutoFit { get => (AutoFit)GetValue(AutoFitProperty); set => SetValue(AutoFitProperty, value); }
    }
}

// Stands for Android.Views, Android.Widget and Android.Graphics.Drawables of Mono.Android: a text field that keeps its drawables.
namespace Android.Graphics.Drawables
{
    public class Drawable
    {
        public Drawable(int resourceId) => ResourceId = resourceId;

        /// <summary>The resource id it was loaded from.</summary>
        public int ResourceId { get; }

        /// <summary>Left, top, right, bottom as last set.</summary>
        public int[] Bounds { get; private set; } = new int[4];

        public void SetBounds(int left, int top, int right, int bottom) => Bounds = new[] { left, top, right, bottom };
    }
}

namespace Android.Views
{
    public class View { }
}

namespace Android.Widget
{
    using Android.Graphics.Drawables;

    public class EditText : Android.Views.View
    {
        Drawable[] _relative = new Drawable[4];

        public void SetCompoundDrawablesRelativeWithIntrinsicBounds(Drawable start, Drawable top, Drawable end, Drawable bottom)
            => _relative = new[] { start, top, end, bottom };

        /// <summary>Start, top, end, bottom.</summary>
        public Drawable[] GetCompoundDrawablesRelative() => (Drawable[])_relative.Clone();
    }
}

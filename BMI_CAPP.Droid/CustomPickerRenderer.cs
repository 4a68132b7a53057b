/*
 * Replaces the Android renderer for every Xamarin.Forms Picker and puts a down-arrow drawable at
 * the end side of the native control. The style is reapplied after each element change and each
 * property change, so the arrow is set again whenever the picker is updated.
 */
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
[assembly: ExportRenderer(typeof(Picker), typeof(BMI_CAPP.Droid.CustomPickerRenderer))]

namespace BMI_CAPP.Droid
{
    public class CustomPickerRenderer : PickerRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
        {
            base.OnElementChanged(e);
            SetControlStyle();
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            SetControlStyle();
        }

        private void SetControlStyle()
        {
            // Control is null until the native view has been created, so styling is skipped until
            // then.
            if (Control != null)
            {
                var arrowimg = Resources.GetDrawable(Resource.Drawable.arrow_down);
                arrowimg.SetBounds(5, 5, 5, 5);
                Control.SetCompoundDrawablesRelativeWithIntrinsicBounds(null, null, arrowimg, null);
            }
        }
    }
}

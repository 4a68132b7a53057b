/*
 * Adds a bindable Icon string to CustomPicker, two-way by default and empty unless set.
 */
using Xamarin.Forms;

namespace BMI_CAPP.ic_helper
{
   public partial class CustomPicker : Picker
   {
      /// <summary>
      /// Registered under the property name "Icon" even though the field is called ImageProperty;
      /// bindings refer to it as "Icon".
      /// </summary>
      public static readonly BindableProperty ImageProperty =
         BindableProperty.Create("Icon", typeof(string), typeof(CustomPicker), string.Empty, BindingMode.TwoWay);

      public string Icon
      {
         get { return (string)GetValue(ImageProperty); }
         set { SetValue(ImageProperty, value); }
      }
   }
}

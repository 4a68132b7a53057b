/*
 * Checks two Android-side behaviours of the running app through AppDriver. Each picker on the
 * calculator page must be drawn by CustomPickerRenderer with a down arrow. The back button must
 * first close an open layer, and only reach Android's own back handling once no layer is left.
 */
using System.Linq;
using BMI_CAPP.Droid;
using BMI_CAPP.ic_layer;
using BMI_CAPP.ic_page;
using CoreB7;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace BMI.Tests
{
    public class AndroidTests
    {
        [Fact]
        public void Pickers_get_arrow_renderer_and_back_closes_layer_before_android_back()
        {
            AppDriver.Start();
            var Calculator = AppDriver.Open<pageBMI_Calculator>("menu_bmi_calculator");
            var Pickers = Calculator.Content.LogicalChildren().OfType<Picker>().ToList();
            Assert.Equal(2, Pickers.Count);
            foreach (Picker Picker in Pickers)
            {
                // Single picks the one renderer bound to this picker among those the host created.
                // Index 2 of the relative compound drawables is the end slot.
                var Renderer = Assert.IsType<CustomPickerRenderer>(Host.Renderers.Single(Renderer => Renderer.Element == Picker));
                Assert.Equal(Resource.Drawable.arrow_down, Renderer.Control.GetCompoundDrawablesRelative()[2].ResourceId);
            }

            CoreMenu.Navigate_To("menu_home");
            CoreViewmodel.CoreLayerNavigation_Instance.Open(new layerHasSavedToDB());
            // The first press only closes the layer, so Android's counter stays at 0. The second,
            // with nothing open, is passed on and counts 1.
            AppDriver.Activity.PerformBackPressed();
            Assert.Empty(Application.Current.MainPage.Navigation.ModalStack);
            Assert.IsType<pageMain>(AppDriver.Current_Page);
            Assert.Equal(0, AppDriver.Activity.BackPressedByAndroid);
            AppDriver.Activity.PerformBackPressed();
            Assert.Equal(1, AppDriver.Activity.BackPressedByAndroid);
        }
    }

    static class ElementTree
    {
        /// <summary>
        /// Depth-first, pre-order: each child is yielded before its own descendants.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<Element> LogicalChildren(this Element Parent)
        {
            foreach (Element Child in ((IElementController)Parent).LogicalChildren)
            {
                yield return Child;
                foreach (Element Grandchild in Child.LogicalChildren())
                {
                    yield return Grandchild;
                }
            }
        }
    }
}

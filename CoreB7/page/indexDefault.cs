using System.Collections.Generic;
using Xamarin.Forms;
using CoreB7.viewmodel;

namespace CoreB7.page
{
    /// <summary>
    /// The frame of the app: the side menu of CoreMenu_Instance.MenuList, and the home page in a
    /// navigation page beside it. Tapping a menu entry navigates to its Id.
    /// </summary>
    public class indexDefault : FlyoutPage
    {
        public static indexDefault thisIndex;

        public ListView Menu_ListView { get; }

        /// <summary>
        /// A new frame starts with no pages or layers of the one before it.
        /// </summary>
        public indexDefault(Page Home_Page)
        {
            thisIndex = this;
            CoreMenu.Menu_Page_List.Clear();
            CoreViewmodel.CoreLayerNavigation_Instance.Open_Layers.Clear();
            Menu_ListView = new ListView
            {
                IsGroupingEnabled = true,
                GroupDisplayBinding = new Binding(nameof(Menu_List.Heading)),
                ItemTemplate = new DataTemplate(() =>
                {
                    var Cell = new TextCell();
                    Cell.SetBinding(TextCell.TextProperty, nameof(Menu_Item.Title));
                    Cell.SetBinding(TextCell.TextColorProperty, nameof(Menu_Item.Text_Color));
                    return Cell;
                })
            };
            Menu_ListView.SetBinding(ListView.ItemsSourceProperty, nameof(CoreMenu_Viewmodel.MenuList));
            Menu_ListView.BindingContext = CoreViewmodel.CoreMenu_Instance;
            Menu_ListView.ItemTapped += (sender, e) =>
            {
                if (e.Item is Menu_Item Item)
                {
                    CoreMenu.Navigate_To(Item.Id);
                }
            };
            Flyout = new ContentPage { Title = "Menu", Content = Menu_ListView };
            Detail = new NavigationPage(Home_Page);
        }
    }
}

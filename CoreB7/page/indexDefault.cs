using System.Collections.Generic;
using Plugin.Iconize;
using Xamarin.Forms;
using CoreB7.helper;
using CoreB7.viewmodel;

namespace CoreB7.page
{
    /// <summary>
    /// The frame of the app: the side menu of CoreMenu_Instance.MenuList (sections apart by a line,
    /// each entry its icon and title in its colour), and the home page in a navigation page beside
    /// it. Tapping a menu entry navigates to its Id.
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
                GroupHeaderTemplate = new DataTemplate(() => new ViewCell { View = new BoxView { HeightRequest = 1, Color = Color.LightGray } }),
                ItemTemplate = new DataTemplate(() =>
                {
                    var Icon = new IconImage { WidthRequest = 24 };
                    Icon.SetBinding(IconImage.IconProperty, nameof(Menu_Item.Icon));
                    Icon.SetBinding(IconImage.IconColorProperty, nameof(Menu_Item.Text_Color));
                    var Title = new Label { VerticalTextAlignment = TextAlignment.Center };
                    Title.SetBinding(Label.TextProperty, nameof(Menu_Item.Title));
                    Title.SetBinding(Label.TextColorProperty, nameof(Menu_Item.Text_Color));
                    return new ViewCell { View = new StackLayout { Orientation = StackOrientation.Horizontal, Padding = new Thickness(15, 10), Children = { Icon, Title } } };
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
            Flyout = new ContentPage { Title = Translator.Instance["App_Name"], Content = Menu_ListView };
            Detail = new NavigationPage(Home_Page);
        }
    }
}

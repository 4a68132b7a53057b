/*
 * Builds in code the template cell for one BMI history entry. It is a rounded card with a header
 * row, showing the bound entry date and a trash icon, above two grids of bordered tiles.
 * CreateHistoryItemCell puts the pieces together. CreateTileFrame wraps each tile and places it in
 * a grid column. CreateValueTile stacks a translated title over a bound value label, and
 * CreateSexIcon adds icons whose visibility is bound. The data bindings use relative paths, so
 * they resolve against whatever BindingContext the cell receives. Colors come from
 * GetResourceColor, which checks page resources before application resources.
 */
using CoreB7.helper;
using Plugin.Iconize;
using Xamarin.Forms;

namespace BMI_CAPP.ic_page
{
    public partial class pageBMIHistory : ContentPage
    {
        private ViewCell CreateHistoryItemCell()
        {
            var header = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = GetResourceColor("colorHeader"),
                Margin = new Thickness(0),
                Padding = new Thickness(10),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var dateLabel = new Label
            {
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold,
                FontSize = 18,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            // The date property is shown as its string form, with no format applied here.
            dateLabel.SetBinding(Label.TextProperty, "BMI_History_Insert_DateTime_Local");
            header.Children.Add(dateLabel);

            // EndAndExpand pushes the icon to the right edge of the header, opposite the date
            // label.
            header.Children.Add(new IconImage
            {
                Icon = "fas-trash-alt",
                HeightRequest = 20,
                WidthRequest = 20,
                IconColor = Color.White,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            });

            var sexLayout = CreateTileLayout();
            sexLayout.Children.Add(CreateTileTitle("[Sex]"));
            // All three icons share one tile, and each one shows only while its bound property is
            // true. If several are true they appear stacked. If none is true, the tile shows just
            // its title.
            sexLayout.Children.Add(CreateSexIcon("fas-female", "BMI_History_UserSexIsWoman"));
            sexLayout.Children.Add(CreateSexIcon("fas-male", "BMI_History_UserSexIsMan"));
            sexLayout.Children.Add(CreateSexIcon("fas-transgender", "BMI_History_UserSexIsDiverse"));

            // Neither grid defines columns. The column indices set in CreateTileFrame make the
            // grid add star-sized columns, so these three tiles get equal widths and the two in
            // bottomGrid split their row evenly.
            var topGrid = new Grid();
            topGrid.Children.Add(CreateTileFrame(0, sexLayout));
            topGrid.Children.Add(CreateTileFrame(1, CreateValueTile("[Age]", new Binding("BMI_History_UserAge"))));
            // The "0.#" format keeps at most one decimal and drops a trailing zero, so 22.46 shows
            // as "22.5" and 22.0 as "22".
            topGrid.Children.Add(CreateTileFrame(2, CreateValueTile("[BMI]", new Binding("BMI_History_UserBMI", stringFormat: "{0:0.#}"))));

            var bottomGrid = new Grid();
            bottomGrid.Children.Add(CreateTileFrame(0, CreateValueTile("[Your_Height]", new Binding("BMI_History_UserHeightText"))));
            bottomGrid.Children.Add(CreateTileFrame(1, CreateValueTile("[Your_Weight]", new Binding("BMI_History_UserWeightText"))));

            var body = new StackLayout
            {
                Padding = new Thickness(5, 0, 5, 5)
            };
            body.Children.Add(topGrid);
            body.Children.Add(bottomGrid);

            var item = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                StyleId = "Item"
            };
            item.Children.Add(header);
            item.Children.Add(body);

            // IsClippedToBounds together with CornerRadius keeps the header's colored background
            // inside the card's rounded corners.
            var card = new Frame
            {
                Margin = new Thickness(5),
                Padding = new Thickness(0),
                CornerRadius = 3f,
                IsClippedToBounds = true,
                BackgroundColor = Color.White,
                HasShadow = false,
                Content = item
            };

            return new ViewCell { View = card };
        }

        private Frame CreateTileFrame(int column, View content)
        {
            var frame = new Frame
            {
                Padding = new Thickness(0),
                Margin = new Thickness(0, 0, 0, 0),
                CornerRadius = 5f,
                IsClippedToBounds = true,
                BorderColor = GetResourceColor("colorTitle"),
                BackgroundColor = Color.White,
                HasShadow = false,
                Content = content
            };
            // Only the column is set. The row stays at its default of 0, so each grid holds a
            // single row of tiles.
            Grid.SetColumn(frame, column);
            return frame;
        }

        private StackLayout CreateTileLayout()
        {
            return new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(0),
                Padding = new Thickness(0)
            };
        }

        private Forms9Patch.Label CreateTileTitle(string translationPath)
        {
            // AutoFit.Width lets this label adjust its font size to the tile width, so longer
            // translated titles still fit.
            var title = new Forms9Patch.Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                Lines = 0,
                AutoFit = Forms9Patch.AutoFit.Width,
                FontSize = 12,
                Margin = new Thickness(3),
                TextColor = GetResourceColor("colorTitle"),
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = TextAlignment.Center
            };
            // Paths such as "[Sex]" are indexer lookups on Translator.Instance. The explicit
            // source makes the title ignore the cell's BindingContext, so titles follow the
            // translator rather than the history item.
            title.SetBinding(Label.TextProperty, new Binding(translationPath, source: Translator.Instance));
            return title;
        }

        /// <summary>
        /// The caller supplies the value binding, so each tile can set its own path and, as the BMI
        /// tile does, a format.
        /// </summary>
        private StackLayout CreateValueTile(string translationPath, Binding valueBinding)
        {
            var layout = CreateTileLayout();
            layout.Children.Add(CreateTileTitle(translationPath));

            var value = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = 17,
                Margin = new Thickness(3, 0, 3, 3),
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.Black
            };
            value.SetBinding(Label.TextProperty, valueBinding);
            layout.Children.Add(value);

            return layout;
        }

        private IconImage CreateSexIcon(string icon, string visibilityPath)
        {
            var image = new IconImage
            {
                Icon = icon,
                HeightRequest = 30,
                WidthRequest = 30,
                Margin = new Thickness(3, 0, 3, 3),
                IconColor = GetResourceColor("colorSexActive")
            };
            image.SetBinding(VisualElement.IsVisibleProperty, visibilityPath);
            return image;
        }

        /// <summary>
        /// A key missing from both dictionaries makes the application resource indexer throw. A
        /// resource that is not a Color makes either cast throw.
        /// </summary>
        private Color GetResourceColor(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out object value))
                return (Color)value;
            return (Color)Application.Current.Resources[key];
        }
    }
}

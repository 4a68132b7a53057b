/*
 * Builds the person page's whole visual tree in code and stores the controls other methods need in
 * fields. A tappable header frame comes first. Below it is a form frame with name, sex, birth
 * date, height and goal BMI inputs and save/delete buttons, then a frame holding the saved-person
 * list. All three are stacked inside a gradient scroll view that becomes the page Content. Both
 * title rows share the tap handler StackLayoutOnClicked, and the save and delete buttons share
 * ButtonWithBusyIndicator_Clicked. Person_Row_List must already exist when this runs, because its
 * ItemTemplate is read near the end.
 */
using Forms9Patch;
using CoreB7.helper;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Iconize;
using BMI_CAPP.ic_helper;

namespace BMI_CAPP.ic_page
{
    public partial class pagePerson : ContentPage
    {
        /// <summary>
        /// Controls kept as fields so handlers elsewhere in the partial class can read or toggle
        /// them. Person_Add_New_Form and Person_List_Box start hidden, and nothing in this method
        /// makes them visible.
        /// </summary>
        Xamarin.Forms.Frame Person_Add_New_Button, Person_Add_New_Form, Person_List_Box;
        Xamarin.Forms.Label Person_Form_Title;
        Xamarin.Forms.Entry Person_Name;
        IconButton Person_Sex_Woman, Person_Sex_Man, Person_Sex_Divers;
        DatePicker Person_Birth_Date;
        StackLayout Person_HeightPickerIsCM, Person_HeightPickerIsFTIN, Person_Delete_Show;
        DecEntry Person_HeightCM, Person_HeightFT, Person_HeightIN, Person_Goal_BMI;
        CustomPicker Person_HeightPicker;
        ButtonWithBusyIndicator Person_Button, Person_Delete_Button;
        Xamarin.Forms.ListView saved_properties_list;

        /// <summary>
        /// Builds the page in code after the XAML part; feet/inches and delete views start hidden
        /// until toggled.
        /// </summary>
        private void InitializeComponent_Form()
        {
            // Every bound text below uses this one translator as its binding source.
            var translator = Translator.Instance;
            // Looks up an application-level resource and returns it as object, so each caller
            // casts it. A missing key makes the dictionary indexer throw, and a resource of the
            // wrong type makes the cast throw.
            object Resource(string key) => Application.Current.Resources[key];

            // The bracketed path binds to the translator's indexer with key "Add_New_Person"
            // rather than to a named property; every "[Key]" binding below works the same way.
            this.SetBinding(TitleProperty, new Binding("[Add_New_Person]", source: translator));

            // Points are relative to the painted area, so (0,0) to (1,1) runs the gradient
            // diagonally from the top-left corner to the bottom-right corner.
            var background = new LinearGradientBrush
            {
                StartPoint = new Point(0, 0),
                EndPoint = new Point(1, 1)
            };
            background.GradientStops.Add(new GradientStop { Color = (Color)Resource("AppBackground"), Offset = 0f });
            background.GradientStops.Add(new GradientStop { Color = (Color)Resource("AppBackgroundLight"), Offset = 1f });

            // BackgroundColor is the same colour as the gradient's first stop, so the plain colour
            // and the brush start alike.
            var scroll = new ScrollView
            {
                BackgroundColor = (Color)Resource("AppBackground"),
                Background = background
            };
            var content = new StackLayout();

            // "Add new person" header
            var addNewRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            // The recognizer sits on the whole row, so a tap on the icon or on the label raises
            // StackLayoutOnClicked.
            var addNewTap = new TapGestureRecognizer();
            addNewTap.Tapped += StackLayoutOnClicked;
            addNewRow.GestureRecognizers.Add(addNewTap);
            addNewRow.Children.Add(new IconImage
            {
                Icon = "fas-user",
                HeightRequest = 20,
                WidthRequest = 20,
                IconColor = (Color)Resource("TextColor")
            });
            var addNewLabel = new Xamarin.Forms.Label { Style = (Style)Resource("Frame_Label_Title") };
            addNewLabel.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("[Add_New_Person]", source: translator));
            addNewRow.Children.Add(addNewLabel);
            // The field holds the frame, not the inner row.
            Person_Add_New_Button = new Xamarin.Forms.Frame
            {
                Style = (Style)Resource("Frame_Element"),
                Content = addNewRow
            };
            content.Children.Add(Person_Add_New_Button);

            // Person form
            var form = new StackLayout();

            var formTitleRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            // Same handler as the header row, so tapping either title row runs the same code.
            var formTitleTap = new TapGestureRecognizer();
            formTitleTap.Tapped += StackLayoutOnClicked;
            formTitleRow.GestureRecognizers.Add(formTitleTap);
            formTitleRow.Children.Add(new IconImage
            {
                Icon = "fas-user",
                HeightRequest = 20,
                WidthRequest = 20,
                IconColor = (Color)Resource("TextColor")
            });
            // The form title starts with the same text as the header. It is the only title label
            // stored in a field.
            Person_Form_Title = new Xamarin.Forms.Label { Style = (Style)Resource("Frame_Label_Title") };
            Person_Form_Title.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("[Add_New_Person]", source: translator));
            formTitleRow.Children.Add(Person_Form_Title);
            form.Children.Add(formTitleRow);

            // Name
            var nameRow = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0),
                Margin = new Thickness(5)
            };
            var nameLabel = new Forms9Patch.Label
            {
                Style = (Style)Resource("Form_Label_Before_Entry"),
                Lines = 0,
                AutoFit = AutoFit.Width,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            nameLabel.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("[Person_Name]", source: translator));
            nameRow.Children.Add(nameLabel);
            Person_Name = new Xamarin.Forms.Entry
            {
                FontSize = 17,
                Style = (Style)Resource("Form_Entry"),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            nameRow.Children.Add(Person_Name);
            form.Children.Add(nameRow);

            // Sex
            var sexRow = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0),
                Margin = new Thickness(5)
            };
            var sexLabel = new Forms9Patch.Label
            {
                Style = (Style)Resource("Form_Label_Left_Entry"),
                Lines = 0,
                AutoFit = AutoFit.Width,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            sexLabel.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("[Sex]", source: translator));
            sexRow.Children.Add(sexLabel);

            var sexChoices = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(5),
                Padding = new Thickness(0)
            };
            var sexGrid = new Grid();

            // Builds one grid column with the button above a translated caption. The column index
            // is attached before the column is added to the grid, which places woman, man and
            // divers in columns 0, 1 and 2.
            StackLayout SexColumn(IconButton button, string textKey, int column)
            {
                var column_layout = new StackLayout();
                Grid.SetColumn(column_layout, column);
                column_layout.Children.Add(button);
                var caption = new Xamarin.Forms.Label
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    FontSize = 17,
                    FontAttributes = FontAttributes.Bold,
                    TextColor = (Color)Resource("TextColor")
                };
                caption.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding(textKey, source: translator));
                column_layout.Children.Add(caption);
                return column_layout;
            }

            // Text holds an icon key that IconButton draws as a glyph. All three buttons get
            // identical colours, so nothing here marks one sex as selected.
            IconButton SexButton(string icon) => new IconButton
            {
                Text = icon,
                WidthRequest = 50,
                BackgroundColor = Color.Black,
                TextColor = Color.White,
                FontSize = 25,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };

            // Each call creates a new button instance, stored in its own field before being placed
            // in its column.
            Person_Sex_Woman = SexButton("fas-venus");
            sexGrid.Children.Add(SexColumn(Person_Sex_Woman, "[Female]", 0));
            Person_Sex_Man = SexButton("fas-mars");
            sexGrid.Children.Add(SexColumn(Person_Sex_Man, "[Male]", 1));
            Person_Sex_Divers = SexButton("fas-transgender");
            sexGrid.Children.Add(SexColumn(Person_Sex_Divers, "[Divers]", 2));

            sexChoices.Children.Add(sexGrid);
            sexRow.Children.Add(sexChoices);
            form.Children.Add(sexRow);

            // Birth date
            var birthRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0),
                Margin = new Thickness(5)
            };
            var birthLabel = new Forms9Patch.Label
            {
                Style = (Style)Resource("Form_Label_Left_Entry"),
                Lines = 0,
                AutoFit = AutoFit.Width,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            birthLabel.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("[Person_Birthday]", source: translator));
            birthRow.Children.Add(birthLabel);
            // The picker starts on a fixed default date, not the current date.
            Person_Birth_Date = new DatePicker
            {
                Style = (Style)Resource("Form_Entry"),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Date = new DateTime(2018, 6, 21),
                WidthRequest = 150
            };
            birthRow.Children.Add(Person_Birth_Date);
            form.Children.Add(birthRow);

            // Height
            var heightRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0),
                Margin = new Thickness(5)
            };
            var heightLabel = new Forms9Patch.Label
            {
                Style = (Style)Resource("Form_Label_Left_Entry"),
                Lines = 0,
                AutoFit = AutoFit.Width,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            heightLabel.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("[Your_Height]", source: translator));
            heightRow.Children.Add(heightLabel);

            // Factory for the numeric height entries, which differ only in width. The cm entry
            // gets 100 and the feet and inch entries 50 each, so the two imperial boxes together
            // take the same 100 width as the metric one.
            DecEntry HeightEntry(double width) => new DecEntry
            {
                Keyboard = Keyboard.Numeric,
                Text = "",
                Style = (Style)Resource("Form_Entry"),
                WidthRequest = width,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Placeholder = "",
                Margin = new Thickness(0),
                HorizontalTextAlignment = TextAlignment.Center
            };

            // The cm container is visible by default. It sits in the same row as the hidden
            // feet/inches container, so switching units means flipping the two IsVisible flags.
            Person_HeightPickerIsCM = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            Person_HeightCM = HeightEntry(100);
            Person_HeightPickerIsCM.Children.Add(Person_HeightCM);
            heightRow.Children.Add(Person_HeightPickerIsCM);

            Person_HeightPickerIsFTIN = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                IsVisible = false,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            Person_HeightFT = HeightEntry(50);
            Person_HeightPickerIsFTIN.Children.Add(Person_HeightFT);
            Person_HeightIN = HeightEntry(50);
            Person_HeightPickerIsFTIN.Children.Add(Person_HeightIN);
            heightRow.Children.Add(Person_HeightPickerIsFTIN);

            // No items, selection or change handler are set on this picker here, so it starts
            // empty.
            Person_HeightPicker = new CustomPicker
            {
                MinimumWidthRequest = 80,
                FontSize = 16,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.End,
                Margin = new Thickness(0),
                BackgroundColor = (Color)Resource("EntryBackground"),
                TextColor = (Color)Resource("EntryTextColor")
            };
            // The picker is added after both height containers, so it stays at the right end of
            // the row whichever unit is shown.
            heightRow.Children.Add(Person_HeightPicker);
            form.Children.Add(heightRow);

            // Goal BMI
            var goalRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0),
                Margin = new Thickness(5)
            };
            var goalLabel = new Forms9Patch.Label
            {
                Style = (Style)Resource("Form_Label_Left_Entry"),
                Lines = 0,
                AutoFit = AutoFit.Width,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            goalLabel.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("[Goal_BMI]", source: translator));
            goalRow.Children.Add(goalLabel);
            // Built by hand rather than with HeightEntry because it uses EndAndExpand horizontally
            // and End vertically instead of FillAndExpand.
            Person_Goal_BMI = new DecEntry
            {
                Keyboard = Keyboard.Numeric,
                Text = "",
                Style = (Style)Resource("Form_Entry"),
                WidthRequest = 100,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.End,
                Placeholder = "",
                Margin = new Thickness(0),
                HorizontalTextAlignment = TextAlignment.Center
            };
            goalRow.Children.Add(Person_Goal_BMI);
            form.Children.Add(goalRow);

            // Save / delete
            Person_Button = new ButtonWithBusyIndicator();
            // The button's text binds through its own TextProperty to the translator, like the
            // labels.
            Person_Button.SetBinding(ButtonWithBusyIndicator.TextProperty, new Binding("[Person_Add_Now]", source: translator));
            // The delete button below subscribes the same method.
            Person_Button.ButtonClicked += ButtonWithBusyIndicator_Clicked;
            form.Children.Add(Person_Button);

            // Wraps the "or" label and the delete button so one IsVisible flag shows or hides
            // both.
            Person_Delete_Show = new StackLayout { IsVisible = false };
            var orLabel = new Xamarin.Forms.Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.FillAndExpand,
                TextColor = (Color)Resource("TextColor")
            };
            orLabel.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("[Or_]", source: translator));
            Person_Delete_Show.Children.Add(orLabel);
            Person_Delete_Button = new ButtonWithBusyIndicator();
            Person_Delete_Button.SetBinding(ButtonWithBusyIndicator.TextProperty, new Binding("[Person_Delete]", source: translator));
            // Shares the save button's handler.
            Person_Delete_Button.ButtonClicked += ButtonWithBusyIndicator_Clicked;
            Person_Delete_Show.Children.Add(Person_Delete_Button);
            form.Children.Add(Person_Delete_Show);

            // The entire form sits in this frame, so hiding it hides every input and both buttons
            // together.
            Person_Add_New_Form = new Xamarin.Forms.Frame
            {
                Style = (Style)Resource("Frame_Element"),
                IsVisible = false,
                Content = form
            };
            content.Children.Add(Person_Add_New_Form);

            // Saved persons list
            var listStack = new StackLayout();
            var listTitle = new Xamarin.Forms.Label { Style = (Style)Resource("Frame_Label_Title") };
            listTitle.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("[Your_Person_List]", source: translator));
            listStack.Children.Add(listTitle);

            // RecycleElement reuses cells while scrolling, so the row template must take
            // everything it shows from its binding context. HasUnevenRows lets each row take its
            // own height.
            saved_properties_list = new Xamarin.Forms.ListView(ListViewCachingStrategy.RecycleElement)
            {
                Style = (Style)Resource("List_Element"),
                HasUnevenRows = true
            };
            // Selecting a row raises OnPersonSelected.
            saved_properties_list.ItemSelected += OnPersonSelected;

            // Content is filled in only after the list is built.
            Person_List_Box = new Xamarin.Forms.Frame
            {
                Style = (Style)Resource("Frame_Element"),
                IsVisible = false
            };

            // Each saved person is shown with the row template of pagePerson.xaml.
            var personCellTemplate = Person_Row_List.ItemTemplate;
            // Person_Row_List is read here, so it must be non-null by now or this line throws.
            saved_properties_list.ItemTemplate = personCellTemplate;
            listStack.Children.Add(saved_properties_list);

            Person_List_Box.Content = listStack;
            content.Children.Add(Person_List_Box);

            // The page Content is assigned last, after the whole tree has been built.
            scroll.Content = content;
            Content = scroll;
        }
    }
}

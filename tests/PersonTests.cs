/*
 * Drives the person page through its named views to add, list, edit and delete persons and to
 * reject bad input. Each result is checked in three places: the ListView's items, the label texts
 * its row template renders, and the person table read directly from bmicalc.db3. Stored flattens
 * each row into one space-joined string ordered by Person_ID, so a whole record is compared at
 * once. Fill sets all six form fields on each call, so an empty string clears a value left from an
 * earlier fill. The first test also captures Console.Error and requires it to stay empty.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using BMI_CAPP.ic_db;
using BMI_CAPP.ic_page;
using BMI_CAPP.ic_viewmodel;
using CoreB7.helper;
using CoreB7.page;
using SQLite;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace BMI.Tests
{
    public class PersonTests
    {
        static T V<T>(object Page, string Name) => AppDriver.View<T>(Page, Name);

        /// <summary>
        /// Unit is the height picker index: 0 stores "cm" and 1 stores "ft + in", as the Stored
        /// strings below show.
        /// </summary>
        static void Fill(pagePerson Page, string Name, int Unit, string CM, string FT, string IN, string Goal)
        {
            V<Entry>(Page, "Person_Name").Text = Name;
            V<Picker>(Page, "Person_HeightPicker").SelectedIndex = Unit;
            V<DecEntry>(Page, "Person_HeightCM").Text = CM;
            V<DecEntry>(Page, "Person_HeightFT").Text = FT;
            V<DecEntry>(Page, "Person_HeightIN").Text = IN;
            V<DecEntry>(Page, "Person_Goal_BMI").Text = Goal;
        }

        /// <summary>
        /// Casts to viewmodelPerson_List_Row, so it serves both the ListView's items and the main
        /// page picker's ItemsSource.
        /// </summary>
        static string[] Names(IEnumerable Rows) => Rows.Cast<viewmodelPerson_List_Row>().Select(Row => Row.Person_Name).ToArray();

        /// <summary>
        /// The index follows the list's displayed order, which is by name (Anna before Bob) and not
        /// by order of insertion.
        /// </summary>
        static viewmodelPerson_List_Row Row(pagePerson Page, int Index) => ((IList)V<ListView>(Page, "saved_properties_list").ItemsSource).Cast<viewmodelPerson_List_Row>().ElementAt(Index);

        static string[] Stored(string Data_Folder)
        {
            // Opens its own connection to the app's database file, so only data the app has
            // already written is seen.
            using var Database = new SQLiteConnection(Path.Combine(Data_Folder, "bmicalc.db3"));
            // Fields, in order: name, sex, height unit, cm, ft, in, height in cm, goal BMI, server
            // status. Example: 5 ft 11 in is 71 in × 2.54 = 180.34 cm.
            return Database.Table<table_person_list>().OrderBy(P => P.Person_ID).ToList()
                .Select(P => $"{P.Person_Name} {P.Person_Sex} {P.Person_HeightPicker} {P.Person_HeightCM} {P.Person_HeightFT} {P.Person_HeightIN} {P.Person_HeightInCM} {P.Person_Goal_BMI} {P.Person_Status_For_Server}").ToArray();
        }

        /// <summary>The texts the list's row template shows for a person.</summary>
        static string Row_Texts(pagePerson Page, int Index)
        {
            // Builds a fresh cell from the item template and binds it to the row, so the texts
            // come from the template and not from an on-screen cell.
            var Cell = (ViewCell)V<ListView>(Page, "saved_properties_list").ItemTemplate.CreateContent();
            Cell.BindingContext = Row(Page, Index);
            // Walks the tree depth-first, listing each child before its own descendants, so label
            // texts come out in layout order.
            Element[] Deep(Element E) => ((IElementController)E).LogicalChildren.SelectMany(C => Deep(C).Prepend(C)).ToArray();
            return string.Join("|", Deep(Cell.View).OfType<Label>().Select(L => L.Text));
        }

        [Fact]
        public void Persons_are_added_listed_edited_and_deleted_here_and_on_main_page_picker()
        {
            var Errors = new StringWriter();
            var Standard_Error = Console.Error;
            // Errors written during the flow are collected. The stream is restored before the
            // final check that nothing was written.
            Console.SetError(Errors);
            string Data_Folder = AppDriver.Start();
            var Page = AppDriver.Open<pagePerson>("menu_person");
            // With no persons stored, the page opens on the add form and hides the list.
            Assert.True(V<Frame>(Page, "Person_Add_New_Form").IsVisible);
            Assert.False(V<Frame>(Page, "Person_List_Box").IsVisible);

            Fill(Page, "Bob", 0, "170", "", "", "21.5");
            ((IButtonController)V<Button>(Page, "Person_Sex_Woman")).SendClicked();
            // A birth date of 25 March is expected to show as Aries in Bob's row below.
            V<DatePicker>(Page, "Person_Birth_Date").Date = new DateTime(1990, 3, 25);
            AppDriver.Click(Page, "Person_Button");
            var Add_New = V<Frame>(Page, "Person_Add_New_Button");
            ((TapGestureRecognizer)Add_New.Content.GestureRecognizers[0]).SendTapped(Add_New);
            Fill(Page, "Anna", 1, "", "5", "11", "24");
            ((IButtonController)V<Button>(Page, "Person_Sex_Man")).SendClicked();
            AppDriver.Click(Page, "Person_Button");

            Assert.True(V<Frame>(Page, "Person_List_Box").IsVisible);
            Assert.False(V<Frame>(Page, "Person_Add_New_Form").IsVisible);
            // Bob was saved with unit 0, so feet and inches are 0 and the cm value is copied. Anna
            // was saved with unit 1, so her cm field stays 0.
            Assert.Equal(new[] { "Bob w cm 170 0 0 170 21.5 Active", "Anna m ft + in 0 5 11 180.34 24 Active" }, Stored(Data_Folder));
            Assert.Equal(new[] { "Anna", "Bob" }, Names((IList)V<ListView>(Page, "saved_properties_list").ItemsSource));
            Assert.StartsWith("Anna|", Row_Texts(Page, 0));
            // Feet and inches are shown as 5"11, without a cm figure.
            Assert.EndsWith("|Sex|male|Height|5\"11|Goal BMI|24", Row_Texts(Page, 0));
            Assert.EndsWith("|Zodiac sign|Aries|Sex|female|Height|170 cm|Goal BMI|21.5", Row_Texts(Page, 1));

            // Editing shows the stored values and keeps the sex that was not changed.
            V<ListView>(Page, "saved_properties_list").SelectedItem = Row(Page, 1);
            // When editing, the name field is disabled; the other fields are filled from the
            // stored row.
            Assert.Equal(new object[] { "Bob", false, "cm", "170", "21.5", new DateTime(1990, 3, 25) }, new object[] { V<Entry>(Page, "Person_Name").Text,
                V<Entry>(Page, "Person_Name").IsEnabled, V<Picker>(Page, "Person_HeightPicker").SelectedItem, V<DecEntry>(Page, "Person_HeightCM").Text,
                V<DecEntry>(Page, "Person_Goal_BMI").Text, V<DatePicker>(Page, "Person_Birth_Date").Date });
            V<DecEntry>(Page, "Person_HeightCM").Text = "172";
            AppDriver.Click(Page, "Person_Button");
            // Index 0 in Stored is Bob because of Person_ID order; in the list he is row 1.
            Assert.Equal("Bob w cm 172 0 0 172 21.5 Active", Stored(Data_Folder)[0]);

            // Delete asks first: No keeps the person, Yes marks it deleted and it leaves every list.
            V<ListView>(Page, "saved_properties_list").SelectedItem = Row(Page, 0);
            AppDriver.Click(Page, "Person_Delete_Button");
            // Declining the confirmation must leave both persons listed.
            AppDriver.Answer(false);
            Assert.Equal(2, Names((IList)V<ListView>(Page, "saved_properties_list").ItemsSource).Length);
            AppDriver.Click(Page, "Person_Delete_Button");
            // Answer closes the pending alert with the given choice and returns its message.
            Assert.Equal("Do you really want to delete this person?", AppDriver.Answer(true));
            // Anna is not removed from the table; her status changes to Delete.
            Assert.EndsWith(" Delete", Stored(Data_Folder)[1]);
            Assert.Equal(new[] { "Bob" }, Names((IList)V<ListView>(Page, "saved_properties_list").ItemsSource));
            // The main page is the root of the NavigationPage in the menu frame's detail.
            var Main = ((NavigationPage)((indexDefault)Application.Current.MainPage).Detail).RootPage;
            Assert.Equal(new[] { "Bob" }, Names(V<Picker>(Main, "Person_Name_Picker").ItemsSource));
            Console.SetError(Standard_Error);
            // Host.Alerts must hold no alerts once the flow ends.
            Assert.Empty(Host.Alerts);
            Assert.Equal("", Errors.ToString());
        }

        [Theory]
        [InlineData(false, "", 0, "170", "", "Please enter a name.")]
        [InlineData(false, "Anna", 0, "", "", "Please enter a valid height.")]
        [InlineData(false, "Anna", 1, "", "5", "Please enter a valid height.")]
        [InlineData(false, "Anna", 0, ".", "", "Please enter a valid height.")]
        [InlineData(true, "Anna", 0, "", "", "Please enter a valid height.")]
        public void Missing_name_or_missing_or_non_numeric_height_shows_the_error_and_saves_nothing(bool Edit, string Name, int Unit, string CM, string FT, string Message)
        {
            string Data_Folder = AppDriver.Start();
            var Page = AppDriver.Open<pagePerson>("menu_person");
            if (Edit)
            {
                // When editing, Anna is saved first and then selected, so the failing save is an
                // update of an existing row.
                Fill(Page, "Anna", 0, "170", "", "", "");
                AppDriver.Click(Page, "Person_Button");
                V<ListView>(Page, "saved_properties_list").SelectedItem = Row(Page, 0);
            }
            // Snapshot of the table; a rejected save must leave it unchanged.
            string[] Before = Stored(Data_Folder);

            Fill(Page, Name, Unit, CM, FT, "", "");
            AppDriver.Click(Page, "Person_Button");

            Assert.Equal(Message, AppDriver.Answer(true));
            Assert.Equal(Before, Stored(Data_Folder));
            // After an error the form stays open with the entered values.
            Assert.True(V<Frame>(Page, "Person_Add_New_Form").IsVisible);
        }
    }
}

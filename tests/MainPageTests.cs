/*
 * Exercises the main page end to end: adding persons through the persons page, picking one, typing
 * a weight in Kg or lb, and reading the BMI, band colour and difference. It also copies the BMI
 * and saves, which writes one history row and opens the saved layer. A theory checks the goal text
 * for several goal BMIs at one height and weight.
 */
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BMI_CAPP.ic_layer;
using BMI_CAPP.ic_page;
using CoreB7;
using SQLite;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace BMI.Tests
{
    public class MainPageTests
    {
        /// <summary>
        /// Adds a person (born today, so the adult bands apply) through the persons page.
        /// </summary>
        static void Add_Person(string Name, string Height_CM, string Goal_BMI)
        {
            var Persons = AppDriver.Open<pagePerson>("menu_person");
            // Writes pagePerson's static entries directly after opening the add form.
            Persons.Person_Add_Show();
            pagePerson.Person_Name_Entry.Text = Name;
            pagePerson.Person_HeightCM_DecEntry.Text = Height_CM;
            pagePerson.Person_Goal_BMI_DecEntry.Text = Goal_BMI;
            AppDriver.Click(Persons, "Person_Button");
        }

        static T View<T>(string Name) => AppDriver.View<T>(pageMain.thisMain, Name);

        [Fact]
        public async Task Pick_person_weigh_and_save_writes_history_row_and_opens_saved_layer()
        {
            string Data_Folder = AppDriver.Start();
            var Main = (pageMain)AppDriver.Current_Page;
            Assert.True(View<ContentView>("Page_Include_Frame").IsVisible);
            var Prompt = View<Label>("Person_Name_No_Added_Label");
            Assert.True(View<Frame>("Person_Name_No_Added_Frame").IsVisible);
            ((TapGestureRecognizer)Prompt.GestureRecognizers[0]).SendTapped(Prompt);
            Assert.IsType<pagePerson>(AppDriver.Current_Page);

            Add_Person("Ben", "180", "");
            Add_Person("Anna", "160", "");
            AppDriver.Open<pageMain>("menu_home");
            Assert.False(View<Frame>("Person_Name_No_Added_Frame").IsVisible);
            // Index 1 is Ben, as the database check below bears out, though Ben was added first.
            View<Picker>("Person_Name_Picker").SelectedIndex = 1;
            // Without a weight the save leaves the main page current.
            AppDriver.Click(Main, "BMISaveButton");
            Assert.Same(Main, AppDriver.Current_Page);

            View<Entry>("UserWeightKGEntry").Text = "81";
            // 81 / 1.8² = 25.0, the top of the adult normal band.
            Assert.Equal("25", View<Entry>("BMIEntry").Text);
            Assert.Equal("Normal weight", View<Label>("BMI_State_Text").Text);
            var Unit_Icon = MenuSettingsTests.All(Main).OfType<Image>().Single(Icon => (Icon.Source as FileImageSource)?.File == "ic_unit.png");
            ((TapGestureRecognizer)Unit_Icon.GestureRecognizers[0]).SendTapped(Unit_Icon);
            Assert.Equal("lb", View<Picker>("UserWeightPicker").SelectedItem);
            View<Entry>("UserWeightLBEntry").Text = "220";
            // 220 lb ≈ 99.8 kg, and 99.8 / 3.24 ≈ 30.8. The difference is against 25 × 3.24 = 81
            // kg: 18.8 kg ≈ +41.4 lb.
            Assert.Equal("30.8", View<Entry>("BMIEntry").Text);
            Assert.Equal(Color.FromHex("#E24D35"), View<Label>("BMI_State_Text").TextColor);
            Assert.Equal("+41.4lb", View<Label>("BMI_State_Differece").Text);

            // A tap on the BMI focuses the entry: the value is copied.
            View<Entry>("BMIEntry").SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
            Assert.Equal("30.8", await Clipboard.GetTextAsync());
            Assert.Equal("Amount copied to the clipboard.", CoreAlert.Snackbar_Text_Last);

            AppDriver.Click(Main, "BMISaveButton");
            var Layer = Assert.IsType<layerHasSavedToDB>(AppDriver.Current_Page);
            // After a save the weight entry is cleared.
            Assert.Equal("", View<Entry>("UserWeightLBEntry").Text);
            using (var Database = new SQLiteConnection(Path.Combine(Data_Folder, "bmicalc.db3")))
            {
                Assert.Equal(30.8, Database.ExecuteScalar<double>("SELECT h.BMI_History_UserBMI FROM bmi_history h JOIN person_list p ON p.Person_ID = h.Person_ID WHERE p.Person_Name = ?", "Ben"));
                Assert.Equal(1, Database.ExecuteScalar<int>("SELECT count(*) FROM bmi_history"));
            }
            AppDriver.Click(Layer, "Layer_Show_Stats");
            Assert.IsType<pageBMIStats>(AppDriver.Current_Page);
            Assert.Empty(Host.Alerts);
        }

        /// <summary>
        /// At 180 cm and 81 kg the BMI is 25, so goal 25 is reached. Goal 23 gives 81 − 23 × 3.24 =
        /// 6.48 ≈ 6.5 kg, and goal 28 gives 28 × 3.24 − 81 = 9.72 ≈ 9.7 kg. An empty goal hides the
        /// goal block.
        /// </summary>
        [Theory]
        [InlineData("", null)]
        [InlineData("25", "You have reached your goal BMI.")]
        [InlineData("23", "You are 6.5Kg away from your goal BMI.")]
        [InlineData("28", "You are 9.7Kg away from your goal BMI.")]
        public void Goal_text_follows_gap_between_bmi_and_goal(string Goal_BMI, string Goal_Text)
        {
            AppDriver.Start();
            Add_Person("Ben", "180", Goal_BMI);
            AppDriver.Open<pageMain>("menu_home");
            View<Entry>("UserWeightKGEntry").Text = "81";
            Assert.Equal(Goal_Text != null, View<StackLayout>("BMI_Goal_Is_Set").IsVisible);
            if (Goal_Text != null)
            {
                Assert.Equal(Goal_Text, View<Label>("BMI_Goal_Text").Text);
            }
        }
    }
}

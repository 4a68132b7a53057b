/*
 * Drives the history and stats pages through the main page. Persons are inserted straight into the
 * database, and BMIs are saved by picking a person and typing a weight on the main page. The pages
 * are then read through their named views. The tests cover per-person filtering, newest-first
 * order, soft deletes that mark rows instead of removing them, the chart in BMI or weight mode,
 * and one chart point per local day.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BMI_CAPP.ic_db;
using BMI_CAPP.ic_page;
using BMI_CAPP.ic_viewmodel;
using CoreB7;
using CoreB7.helper;
using CoreB7.interfaces;
using CoreB7.page;
using Microcharts;
using Microcharts.Forms;
using Xamarin.Forms;
using Xunit;

namespace BMI.Tests
{
    public class HistoryStatsTests
    {
        static void Add_Person(string Name)
        {
            CoreDB.Insert(new table_person_list { Person_Name = Name, Person_Sex = "w", Person_Birth_Date = new DateTime(1990, 1, 1), Person_HeightCM = 170, Person_HeightPicker = "cm", Person_HeightInCM = 170, Person_Status_For_Server = "Active" });
            // The direct insert goes around the app, so the list manager is told person_list
            // changed and the person pickers can include the new person.
            DependencyService.Get<IList_Data_Manager>().Content_Updated(new List<string> { "person_list" }, true);
        }

        // On the main page: picks the person, types the weight in Kg, saves and leaves the "saved" layer by its button.
        static void Save_BMI(int Person_Index, string Weight, string Layer_Button = "Layer_Close_Button2")
        {
            CoreMenu.Navigate_To("menu_home");
            // The main page is the root of the NavigationPage shown as the flyout's detail.
            var Main = ((NavigationPage)((indexDefault)Application.Current.MainPage).Detail).RootPage;
            AppDriver.View<Picker>(Main, "Person_Name_Picker").SelectedIndex = Person_Index;
            AppDriver.View<Entry>(Main, "UserWeightKGEntry").Text = Weight;
            AppDriver.Click(Main, "BMISaveButton");
            // The save opens the saved layer; the button tapped there decides where the app goes
            // next, by default closing it.
            AppDriver.Click(AppDriver.Current_Page, Layer_Button);
        }

        static ListView List(pageBMIHistory Page) => AppDriver.View<ListView>(Page, "saved_properties_list");

        static string[] Weights(pageBMIHistory Page) => ((List<viewmodelBMI_History>)List(Page).ItemsSource).Select(Row => Row.BMI_History_UserWeightText).ToArray();

        static string Title(pageBMIHistory Page) => AppDriver.View<Label>(Page, "BMIListTitle").Text;

        static void Tap_Row(pageBMIHistory Page, int Index) => List(Page).NotifyRowTapped(0, Index, null);

        static table_bmi_history[] Stored() => CoreDB.Query<table_bmi_history>("select * from bmi_history order by BMI_History_ID").ToArray();

        static ChartEntry[] Points(pageBMIStats Page) => AppDriver.View<ChartView>(Page, "chartView").Chart.Entries.ToArray();

        /// <summary>
        /// A mode button counts as selected when its background equals the colorButtonActive
        /// resource.
        /// </summary>
        static bool Marked(pageBMIStats Page, string Button) => AppDriver.View<ButtonWithBusyIndicator>(Page, Button).ButtonBgColor == (Color)Application.Current.Resources["colorButtonActive"];

        [Fact]
        public void History_lists_a_persons_BMIs_newest_first_and_follows_new_saves()
        {
            AppDriver.Start();
            Add_Person("Anna");
            Add_Person("Bob");
            Save_BMI(0, "60");
            Save_BMI(0, "62");
            Save_BMI(1, "80");

            var Page = AppDriver.Open<pageBMIHistory>("menu_bmi_history");
            // The history opens on Bob, the person of the last save. Index 0 then shows Anna's
            // weights.
            Assert.Equal(new[] { "80 Kg" }, Weights(Page));
            AppDriver.View<Picker>(Page, "Person_Name_Picker").SelectedIndex = 0;
            Assert.Equal(new[] { "62 Kg", "60 Kg" }, Weights(Page));
            Assert.EndsWith("(2)", Title(Page));
            var Header = (StackLayout)((StackLayout)((Frame)((ViewCell)List(Page).TemplatedItems[0]).View).Content).Children[0];
            // Stored()[1] is Anna's 62 kg row, her newest, so it heads the list with its stored
            // time as a short local date.
            Assert.Equal(CoreClock.getDateTimeShort(Stored()[1].BMI_History_Insert_DateTime, CoreClock.Clock_Format_Local), ((Label)Header.Children[0]).Text);

            Save_BMI(0, "64");
            Page = AppDriver.Open<pageBMIHistory>("menu_bmi_history");
            Assert.Equal(new[] { "64 Kg", "62 Kg", "60 Kg" }, Weights(Page));
            Assert.EndsWith("(3)", Title(Page));

            // Tapping a row asks before deleting. No keeps all three rows; Yes removes the tapped
            // 62 kg row and the title count drops to 2.
            Tap_Row(Page, 1);
            AppDriver.Answer(false);
            Assert.Equal(3, Weights(Page).Length);
            Tap_Row(Page, 1);
            AppDriver.Answer(true);
            Assert.Equal(new[] { "64 Kg", "60 Kg" }, Weights(Page));
            Assert.EndsWith("(2)", Title(Page));
        }

        [Fact]
        public void Deletes_are_soft_and_keep_other_persons_rows()
        {
            AppDriver.Start();
            Add_Person("Anna");
            Add_Person("Bob");
            Save_BMI(1, "80");
            Save_BMI(0, "60");
            Save_BMI(0, "62");
            // Every row gets a sync time so the test can see which rows have it cleared.
            CoreDB.Execute("update bmi_history set BMI_History_Last_Server_Sync_DateTime=?", DateTime.UtcNow);
            var Page = AppDriver.Open<pageBMIHistory>("menu_bmi_history");

            // Row 0 is Anna's newest, 62 kg. It stays in the table with status Delete rather than
            // being removed.
            Tap_Row(Page, 0);
            AppDriver.Answer(true);
            Assert.Equal(new[] { "Active", "Active", "Delete" }, Stored().Select(Row => Row.BMI_History_Status_For_Server));
            // BMIHistoryDelete asks about all the shown person's rows. No keeps the 60 kg row; Yes
            // marks it too, and the empty label replaces the list.
            AppDriver.Click(Page, "BMIHistoryDelete");
            AppDriver.Answer(false);
            Assert.Equal(new[] { "60 Kg" }, Weights(Page));
            AppDriver.Click(Page, "BMIHistoryDelete");
            AppDriver.Answer(true);

            Assert.False(List(Page).IsVisible);
            Assert.True(AppDriver.View<Label>(Page, "No_BMI_In_DB").IsVisible);
            // Bob's row is untouched: Active, with its sync time. Both of Anna's rows are Delete,
            // with the sync time reset to DateTime.MinValue.
            Assert.Equal(new[] { "Active False", "Delete True", "Delete True" }, Stored().Select(Row => Row.BMI_History_Status_For_Server + " " + (Row.BMI_History_Last_Server_Sync_DateTime == DateTime.MinValue)));
            AppDriver.View<Picker>(Page, "Person_Name_Picker").SelectedIndex = 1;
            Assert.Equal(new[] { "80 Kg" }, Weights(Page));
        }

        [Fact]
        public void Stats_show_BMI_or_the_remembered_weight_and_follow_new_saves()
        {
            AppDriver.Start();
            Add_Person("Anna");
            Add_Person("Bob");
            Save_BMI(0, "60");
            Save_BMI(0, "62");

            var Page = AppDriver.Open<pageBMIStats>("menu_bmi_stats");
            // Two saves on one day give one point, the later: 62 / 1.7² ≈ 21.45 → 21.5 for Anna's
            // 170 cm.
            Assert.Equal(new[] { "21.5" }, Points(Page).Select(Point => Point.ValueLabel));
            Assert.True(Marked(Page, "ChangeStatsToButtonUserBMI"));

            AppDriver.Click(Page, "ChangeStatsToButtonUserWeightInKG");
            Assert.Equal(new[] { 62f }, Points(Page).Select(Point => Point.Value));
            // Saving through the layer's stats button returns to the same stats page, which stays
            // in weight mode and now shows 64.
            Save_BMI(0, "64", "Layer_Show_Stats");
            Assert.Same(Page, AppDriver.Current_Page);
            Assert.Equal(new[] { "64" }, Points(Page).Select(Point => Point.ValueLabel));
            Assert.True(Marked(Page, "ChangeStatsToButtonUserWeightInKG"));
            Assert.False(Marked(Page, "ChangeStatsToButtonUserBMI"));

            // Bob has no rows, so the chart is hidden and the empty label shown.
            AppDriver.View<Picker>(Page, "Person_Name_Picker").SelectedIndex = 1;
            Assert.True(AppDriver.View<Label>(Page, "No_BMI_In_DB").IsVisible);
            Assert.False(AppDriver.View<ChartView>(Page, "chartView").IsVisible);
        }

        // Two days in the user's time zone (UTC+2): the first day's rows lie on two UTC days.
        [Fact]
        public void Stats_make_one_point_per_local_day_with_its_last_value()
        {
            string Zone = Environment.GetEnvironmentVariable("TZ");
            // Etc/GMT-2 is UTC+2, since these zone names invert the sign. ClearCachedData makes
            // the new TZ take effect, and finally restores both.
            Environment.SetEnvironmentVariable("TZ", "Etc/GMT-2");
            TimeZoneInfo.ClearCachedData();
            try
            {
                AppDriver.Start();
                Add_Person("Anna");
                foreach (var (Time, BMI) in new[] { (new DateTime(2024, 3, 1, 23, 0, 0), 20.0), (new DateTime(2024, 3, 2, 8, 0, 0), 21.0), (new DateTime(2024, 3, 3, 8, 0, 0), 22.0) })
                {
                    // The times are UTC: 23:00 on the first day is 01:00 local on the second, so
                    // it joins the 08:00 row there.
                    CoreDB.Insert(new table_bmi_history { Person_ID = 1, BMI_History_UserBMI = BMI, BMI_History_Insert_DateTime = Time, BMI_History_Status_For_Server = "Active" });
                }

                var Shown = Points(AppDriver.Open<pageBMIStats>("menu_bmi_stats"));
                // The local second day keeps its last value, 21, over 20; the third day gives 22.
                Assert.Equal(new[] { 21f, 22f }, Shown.Select(Point => Point.Value));
                Assert.StartsWith(new DateTime(2024, 3, 2).ToString("d", CoreRun.System_Culture), Shown[0].Label); // local date
            }
            finally
            {
                Environment.SetEnvironmentVariable("TZ", Zone);
                TimeZoneInfo.ClearCachedData();
            }
        }
    }
}

/*
 * Shows a line chart of one person's saved BMI history, chosen from a picker bound to the shared
 * person list. Refresh_View does the main work: it loads that person's active history rows from
 * SQLite, keeps one value per stat date, and builds chart entries. The selected person index and
 * the chosen measure are stored through CoreRun, so both are restored when the page is built or
 * shown again. Changes to the global person list, picker selection changes and the measure buttons
 * all lead back to Refresh_View.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using CoreB7.debug;
using CoreB7.helper;
using Microcharts;
using SkiaSharp;
using BMI_CAPP.ic_viewmodel;
using BMI_CAPP.ic_class;
using BMI_CAPP.ic_db;
using BMI_CAPP.ic_pagemodel;
using System.ComponentModel;
using BMI_CAPP.ic_helper;

using SQLite;
using CoreB7;

namespace BMI_CAPP.ic_page
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class pageBMIStats : ContentPage
    {
        /// <summary>
        /// Static reference to the last constructed instance, reassigned by every constructor call.
        /// </summary>
        public static pageBMIStats thisPage = null;

        static List<ChartEntry> BMI_History_Stat_Entries_List = new List<ChartEntry>();
        static List<table_bmi_history> BMI_History_List_From_DB = new List<table_bmi_history>();

        /// <summary>
        /// Rebuilt by each Refresh_View; maps a stat-date string to the values kept for that date.
        /// </summary>
        public static Dictionary<string, viewmodelBMI_History_Stats> BMI_History_List_Prepare = new Dictionary<string, viewmodelBMI_History_Stats>();

        public pageBMIStats()
        {

            CoreLog.debug("pageBMIStats start");
            InitializeComponent();

            thisPage = this;

            // The person list is bound and its visibility set before the first Refresh_View,
            // because Refresh_View only draws when the picker already has a selection.
            Refresh_Person_List();
            Person_List_Is_Visible();
            Refresh_View();

            // Restores the saved person index. The SelectedIndexChanged handler is not attached
            // until further down, so this assignment does not redraw the chart.
            if (CorePreferences.ContainsKey("Person_List_Prefilled"))
            {
                Person_Name_Picker.SelectedIndex = CoreRun.Get<int>("Person_List_Prefilled");
            }

            //Event

            Pagemodel_Holder.Pagemodel_Global_Instance.PropertyChanged += Edit_List_PropertyChanged;

            // Every later change of person, whether made by the user or by code, rebuilds the
            // chart.
            Person_Name_Picker.SelectedIndexChanged += (sender, args) =>
            {
                Refresh_View();


            };


        }

        // The page is kept in the menu's page list, so each time it shows it reads the current
        // person choice and rows again.
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Because the selection handler is attached by now, restoring the index here may
            // already trigger a Refresh_View before the explicit call below.
            Refresh_Person_List();
            Refresh_View();
        }

        /// <summary>
        /// Shows the picker when at least one person exists, and otherwise shows the frame offering
        /// to add one. With exactly one person, that person is selected automatically at index 0.
        /// </summary>
        void Person_List_Is_Visible()
        {
            CoreLog.debug("pageMain Person_List_Is_Visible count " + Pagemodel_Holder.Pagemodel_Global_Instance.Person_List_OC.Count.ToString());
            if (Pagemodel_Holder.Pagemodel_Global_Instance.Person_List_OC.Count > 0)
            {
                Person_Name_Picker.IsVisible = true;
                Person_Name_No_Added_Frame.IsVisible = false;
            }
            else
            {
                Person_Name_Picker.IsVisible = false;
                Person_Name_No_Added_Frame.IsVisible = true;
            }

            if (Pagemodel_Holder.Pagemodel_Global_Instance.Person_List_OC.Count == 1)
            {
                Person_Name_Picker.SelectedIndex = 0;
            }
        }

        void Refresh_Person_List()
        {
            Person_Name_Picker.ItemsSource = Pagemodel_Holder.Pagemodel_Global_Instance.Person_List_OC;
            // The saved index is applied only if it lies inside the list. For example, a saved
            // index of 2 is applied with three people (3 >= 3) and skipped with two.
            if (CorePreferences.ContainsKey("Person_List_Prefilled"))
            {
                int restore_selected_index = CoreRun.Get<int>("Person_List_Prefilled");
                if (Pagemodel_Holder.Pagemodel_Global_Instance.Person_List_OC.Count >= restore_selected_index + 1)
                {
                    Person_Name_Picker.SelectedIndex = restore_selected_index;

                }
            }
        }


        /// <summary>
        /// Reacts only to notifications for Person_List_OC, so that added or removed people reach
        /// the picker. Any exception is reported through Sentry instead of escaping the event.
        /// </summary>
        void Edit_List_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                CoreLog.debug("pageBMIStats PropertyChanged " + e.PropertyName);
                if (e.PropertyName == "Person_List_OC")
                {
                    Refresh_Person_List();
                    Person_List_Is_Visible();
                }
            }
            catch (Exception ex)
            {
                CoreExceptionHandler.SentryException(ex);
            }
        }


        async void LabelOnClicked(object sender, EventArgs e)
        {
            CoreLog.debug("pageMain LabelOnClicked");

            CoreMenu.Navigate_To("menu_person");

        }

        public void Refresh_View()
        {
            CoreLog.debug("pageBMIStats Refresh_View start");


            // With no person selected (index -1), nothing is redrawn and the previous chart and
            // labels stay as they are.
            if (Person_Name_Picker.SelectedIndex >= 0)
            {
                // Saves the selection so that the constructor and OnAppearing can restore it.
                CoreRun.Save<int>("Person_List_Prefilled", Person_Name_Picker.SelectedIndex);

                viewmodelPerson_List_Row person = Pagemodel_Holder.Pagemodel_Global_Instance.Person_List_OC[Person_Name_Picker.SelectedIndex];


                chartView.Chart = null;
                BMI_History_Stat_Entries_List = new List<ChartEntry>();
                BMI_History_List_Prepare = new Dictionary<string, viewmodelBMI_History_Stats>();

                // Both buttons are reset to the normal colour first, then only the one matching
                // the stored measure is highlighted. With no stored measure, neither is
                // highlighted, although the chart falls back to BMI.
                ChangeStatsToButtonUserBMI.ButtonBgColor = (Color)Application.Current.Resources["colorButton"];
                ChangeStatsToButtonUserWeightInKG.ButtonBgColor = (Color)Application.Current.Resources["colorButton"];


                if (CoreRun.Get<string>("BMIStatsSelectedField") == "UserBMI")
                {
                    ChangeStatsToButtonUserBMI.ButtonBgColor = (Color)Application.Current.Resources["colorButtonActive"];
                }
                else if (CoreRun.Get<string>("BMIStatsSelectedField") == "UserWeightInKG")
                {
                    ChangeStatsToButtonUserWeightInKG.ButtonBgColor = (Color)Application.Current.Resources["colorButtonActive"];
                }



                // Parameterised query for the selected person's rows whose server status is
                // "Active", oldest first. The sort order decides which row wins for each date
                // below.
                BMI_History_List_From_DB = CoreDB.Query<table_bmi_history>("SELECT * FROM bmi_history where Person_ID=? and BMI_History_Status_For_Server=? order by BMI_History_Insert_DateTime ASC", person.Person_ID, "Active");


                if (BMI_History_List_From_DB.Count > 0)
                {
                    foreach (var item in BMI_History_List_From_DB)
                    {
                        var history = classBMI_History.Table_To_Viewmodel(item);

                        // A date's entry is created from the first row on that date. The value
                        // assignments below then overwrite it for each later row, so the newest
                        // row of the day wins. For example, weights of 80 and then 79 on the same
                        // date chart as 79.
                        if (!BMI_History_List_Prepare.ContainsKey(history.BMI_History_Stat_Date))
                        {
                            BMI_History_List_Prepare.Add(history.BMI_History_Stat_Date, new viewmodelBMI_History_Stats(history.BMI_History_Insert_DateTime));
                        }

                        BMI_History_List_Prepare[history.BMI_History_Stat_Date].BMI_History_UserBMI = history.BMI_History_UserBMI;
                        BMI_History_List_Prepare[history.BMI_History_Stat_Date].BMI_History_UserWeightInKG = history.BMI_History_UserWeightInKG;
                        BMI_History_List_Prepare[history.BMI_History_Stat_Date].BMI_History_BMI_State = history.BMI_History_BMI_State;

                    }

                    CoreLog.debug("pageBMIStats Refresh_View end while 1");
                    CoreLog.debug("pageBMIStats Refresh_View start while 2");


                    foreach (KeyValuePair<string, viewmodelBMI_History_Stats> entry in BMI_History_List_Prepare)
                    {
                        var stats = entry.Value;

                        // BMI is the default measure. A stored "UserWeightInKG" switches to weight
                        // with at most one decimal, so 72.46 is labelled "72.5". A stored
                        // "BMI_State" plots the state value, and its label comes from that value
                        // parsed as a decimal.
                        float y_value = (float)stats.BMI_History_UserBMI;
                        string ValueLabel = stats.BMI_History_UserBMI.ToString();
                        if (CoreRun.Get<string>("BMIStatsSelectedField") == "UserWeightInKG")
                        {
                            y_value = (float)stats.BMI_History_UserWeightInKG;
                            ValueLabel = stats.BMI_History_UserWeightInKG.ToString("0.#", CoreRun.System_Culture);
                        }
                        else if (CoreRun.Get<string>("BMIStatsSelectedField") == "BMI_State")
                        {
                            y_value = float.Parse(stats.BMI_History_BMI_State.ToString());
                            ValueLabel = CoreValue.ParseDecimal(stats.BMI_History_BMI_State).ToString("0.##", CoreRun.System_Culture);
                        }

                        // Each point uses its stat date as the axis label and a fixed colour.
                        ChartEntry chart_entry = new ChartEntry(y_value)
                        {
                            Label = stats.BMI_History_Stat_Date,
                            ValueLabel = ValueLabel,
                            Color = SKColor.Parse("#266489")
                        };

                        BMI_History_Stat_Entries_List.Add(chart_entry);

                    }

                    CoreLog.debug("pageBMIStats Refresh_View end while 2");


                    // The chart is replaced wholesale rather than updated, so that entries from a
                    // previously selected person or measure never carry over.
                    LineChart chart = new LineChart()
                    {
                        Entries = BMI_History_Stat_Entries_List,

                        LabelTextSize = 40, // Font Size
                        LineSize = 15,
                        LineMode = LineMode.Straight,
                        PointMode = PointMode.Circle,

                    };
                    chartView.Chart = chart;
                    No_BMI_In_DB.IsVisible = false;
                    chartView.IsVisible = true;
                }
                else
                {
                    // A person with no active rows sees the empty-history message instead of a
                    // chart.
                    No_BMI_In_DB.IsVisible = true;
                    chartView.IsVisible = false;
                }

            }



        }


        /// <summary>
        /// Both measure buttons share this handler. It stores the chosen measure, then redraws so
        /// the new values and button highlight appear at once.
        /// </summary>
        private void ButtonWithBusyIndicator_Clicked(object sender, EventArgs e)
        {

            if (sender == ChangeStatsToButtonUserBMI)
            {
                CoreRun.Save<string>("BMIStatsSelectedField", "UserBMI");

                Refresh_View();
            }
            else if (sender == ChangeStatsToButtonUserWeightInKG)
            {
                CoreRun.Save<string>("BMIStatsSelectedField", "UserWeightInKG");

                Refresh_View();
            }

        }

        /// <summary>
        /// Opens the person menu so the user can add someone when the list is empty.
        /// </summary>
        private void Button_Clicked(object sender, EventArgs e)
        {
            if (sender == Person_Add)
            {
                CoreMenu.Navigate_To("menu_person");
            }
        }

    }
}

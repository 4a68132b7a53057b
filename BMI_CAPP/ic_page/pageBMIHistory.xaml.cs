/*
 * Shows the BMI history of the person chosen in a picker by loading that person's active rows from
 * the local bmi_history table and binding them to a list view. The constructor binds the picker to
 * the shared person collection, restores a stored selection index, and listens to the global
 * pagemodel so the picker and the "no person" frame follow changes to the person list.
 * Refresh_View runs the query and stores the current index. Both delete paths mark rows as
 * "Delete" instead of removing them, tell the data manager that bmi_history changed, and then call
 * Refresh_View again.
 */
using CoreB7.helper;
using System.ComponentModel;
using Xamarin.Forms;
using System.Collections.Generic;
using Microcharts;
using CoreB7;
using SkiaSharp;
using BMI_CAPP.ic_viewmodel;
using BMI_CAPP.ic_pagemodel;
using CoreB7.debug;
using Xamarin.Forms.Xaml;
using BMI_CAPP.ic_class;
using Newtonsoft.Json;
using Xamarin.Essentials;
using BMI_CAPP.ic_db;

namespace BMI_CAPP.ic_page
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class pageBMIHistory : ContentPage
    {
        /// <summary>
        /// Static reference to the most recently constructed page, assigned in the constructor.
        /// </summary>
        public static pageBMIHistory thisPage;
        public pageBMIHistory()
        {
            CoreLog.debug("pageBMIHistory start", false);
            InitializeComponent();
            saved_properties_list.ItemTemplate = new DataTemplate(CreateHistoryItemCell);
            thisPage = this;
            // The picker source and restored index are set before Refresh_View, so the first load
            // already sees a selection. With exactly one person, Person_List_Is_Visible selects
            // index 0.
            Refresh_Person_List();
            Person_List_Is_Visible();
            Refresh_View();
            // This assignment happens before the SelectedIndexChanged handler below is attached,
            // so it does not run Person_Name_Picker_Changed.
            if (CorePreferences.ContainsKey("Person_List_Prefilled")) 
            {
                Person_Name_Picker.SelectedIndex = CoreRun.Get<int>("Person_List_Prefilled");
            }
            
            Person_Name_Picker.SelectedIndexChanged += (object sender, System.EventArgs args) =>
            {
                Person_Name_Picker_Changed();
            };
            // Changes to the shared person list reach this page through Edit_List_PropertyChanged.
            Pagemodel_Holder.Pagemodel_Global_Instance.PropertyChanged += Edit_List_PropertyChanged;
        }

        /// <summary>
        /// Holds the rows last loaded by Refresh_View. Being static, it is shared by every instance
        /// of the page.
        /// </summary>
        static List<viewmodelBMI_History> bmi_List_Prepare;
        internal static List<viewmodelBMI_History> BMI_List_Prepare { get => bmi_List_Prepare; set => bmi_List_Prepare = value; }

        /// <summary>
        /// Shows the picker when at least one person exists and the "no person added" frame
        /// otherwise.
        /// </summary>
        private void Person_List_Is_Visible() 
        {
            CoreLog.debug("pageBMIHistory Person_List_Is_Visible count " + Pagemodel_Holder.Pagemodel_Global_Instance.Person_List_OC.Count.ToString(), false);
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

            // With one person the picker is preselected. When this runs from
            // Edit_List_PropertyChanged after the handler is attached, the change raises
            // SelectedIndexChanged.
            if (Pagemodel_Holder.Pagemodel_Global_Instance.Person_List_OC.Count == 1)
            {
                Person_Name_Picker.SelectedIndex = 0;
            }
        }

        private void Refresh_Person_List()
        {
            Person_Name_Picker.ItemsSource = Pagemodel_Holder.Pagemodel_Global_Instance.Person_List_OC;
            if (CorePreferences.ContainsKey("Person_List_Prefilled"))
            {
                int restore_selected_index = CoreRun.Get<int>("Person_List_Prefilled");
                // Bounds check on the stored index. For example, a stored 2 needs at least 3
                // people; otherwise the selection is left as it is.
                if (Pagemodel_Holder.Pagemodel_Global_Instance.Person_List_OC.Count >= restore_selected_index + 1)
                {
                    Person_Name_Picker.SelectedIndex = restore_selected_index;
                }
            }
        }

        /// <summary>
        /// Reacts only to a change of Person_List_OC. Exceptions raised inside this event handler
        /// are reported to Sentry instead of being thrown to the caller.
        /// </summary>
        void Edit_List_PropertyChanged(System.Object sender, PropertyChangedEventArgs e)
        {
            try {
                CoreLog.debug("pageBMIHistory PropertyChanged " + e.PropertyName, false);
                if (e.PropertyName == nameof(Pagemodel_Holder.Pagemodel_Global_Instance.Person_List_OC))
                {
                    Refresh_Person_List();
                    Person_List_Is_Visible();
                }
            }
            catch(System.Exception ex) {
                CoreExceptionHandler.SentryException(ex);
            }
        }

        async void LabelOnClicked(System.Object sender, System.EventArgs e) 
        {
            CoreLog.debug("pageBMIHistory LabelOnClicked", false);
            CoreMenu.Navigate_To("menu_person");
        }

        /// <summary>
        /// With no selection (index -1), nothing changes: list, title and visibility keep their
        /// previous state.
        /// </summary>
        public void Refresh_View()
        {
            CoreLog.debug("pageBMIHistory Refresh_View start " + Person_Name_Picker.SelectedIndex.ToString(), false);

            if (Person_Name_Picker.SelectedIndex >= 0)
            {
                CoreLog.debug("pageBMIHistory Refresh_View is select person", false);
                // Saves the index so the next construction of the page can restore the same
                // person.
                CoreRun.Save<int>("Person_List_Prefilled", Person_Name_Picker.SelectedIndex);
                viewmodelPerson_List_Row person = Pagemodel_Holder.Pagemodel_Global_Instance.Person_List_OC[Person_Name_Picker.SelectedIndex];
                
                BMI_List_Prepare = new List<viewmodelBMI_History>();
                // Only rows with status "Active" are loaded, newest insert first. Rows marked
                // "Delete" drop out here, which is how deletions vanish from the view.
                List<table_bmi_history> dbBMIHistory = CoreDB.Query<table_bmi_history>("SELECT * FROM bmi_history where Person_ID=? and BMI_History_Status_For_Server=? order by BMI_History_Insert_DateTime DESC", person.Person_ID, "Active");
                if (dbBMIHistory.Count > 0)
                {
                    List<viewmodelBMI_History> row = new List<viewmodelBMI_History>();
                    foreach (table_bmi_history vm in dbBMIHistory)
                    {
                        viewmodelBMI_History item = classBMI_History.Table_To_Viewmodel(vm);
                        row.Add(item);
                        CoreLog.debug("CoreDB " + JsonConvert.SerializeObject(item),false);
                    }
                    BMI_List_Prepare = row;
                    No_BMI_In_DB.IsVisible = false;
                    saved_properties_list.IsVisible = true;
                }
                else
                {
                    No_BMI_In_DB.IsVisible = true;
                    saved_properties_list.IsVisible = false;
                }
                // The title carries the row count. For example, 3 rows give "…(3)". An empty
                // result gives "(0)" because the list was reset above.
                BMIListTitle.Text = Translator.Instance["Nav_BMI_History"] + "(" + BMI_List_Prepare.Count.ToString() + ")";
                saved_properties_list.ItemsSource = BMI_List_Prepare;
            }
        }

        /// <summary>
        /// Shared click handler for busy-indicator buttons. Only BMIHistoryDelete does any work
        /// here.
        /// </summary>
        async void ButtonWithBusyIndicator_Clicked(System.Object sender, System.EventArgs e)
        {
            ButtonWithBusyIndicator btn = sender as ButtonWithBusyIndicator;
            CoreLog.debug("pageBMIHistory ButtonWithBusyIndicator_Clicked start " + btn.Id.ToString(), false);
            if (sender == BMIHistoryDelete)
            {
                var answer = await DisplayAlert(Translator.Instance["Delete_All_Saved_BMI"], Translator.Instance["Delete_All_Saved_BMI_Shure"], Translator.Instance["Yes"], Translator.Instance["No"]);
                if (answer)
                {
                    if (Person_Name_Picker.SelectedIndex >= 0)
                    {
                        viewmodelPerson_List_Row person = Pagemodel_Holder.Pagemodel_Global_Instance.Person_List_OC[Person_Name_Picker.SelectedIndex];
                        // Marks every row of the selected person as "Delete", whatever their
                        // current status. DateTime.MinValue is written as the last sync time.
                        CoreDB.Execute("update bmi_history set BMI_History_Status_For_Server=?, BMI_History_Last_Server_Sync_DateTime=? where Person_ID=?", "Delete", System.DateTime.MinValue, person.Person_ID);
                        // Send to Server data changed
                        DependencyService.Get<CoreB7.interfaces.IList_Data_Manager>().Content_Updated(new List<string>() { "bmi_history" },true);
                        // After the update, the "Active" filter returns no rows for this person,
                        // so the empty-state label is shown.
                        Refresh_View();
                    }
                }
            }
            CoreLog.debug("pageBMIHistory ButtonWithBusyIndicator_Clicked end " + btn.Id.ToString(), false);
        }
        /// <summary>
        /// The tapped entry is read from the list's SelectedItem. After confirmation, only that one
        /// row, matched by BMI_History_ID, is marked "Delete".
        /// </summary>
        public async void ListviewItemTabbed(object sender, ItemTappedEventArgs e)
        {
            ListView listView = (ListView)sender;
            viewmodelBMI_History myItem = (viewmodelBMI_History)listView.SelectedItem;
            var answer = await DisplayAlert(Translator.Instance["Delete_Saved_BMI"], Translator.Instance["Delete_Saved_BMI_Shure"], Translator.Instance["Yes"], Translator.Instance["No"]);
            if (answer) 
            {
                // Set the bmi_history to deleted
                CoreDB.Execute("update bmi_history set BMI_History_Status_For_Server=?, BMI_History_Last_Server_Sync_DateTime=? where BMI_History_ID=?", "Delete", System.DateTime.MinValue, myItem.BMI_History_ID);

                // Send to Server data changed
                DependencyService.Get<CoreB7.interfaces.IList_Data_Manager>().Content_Updated(new List<string>() { "bmi_history" },true);
                // Reloads the list so the entry just marked disappears and the title count drops
                // by one.
                Refresh_View();
            }
        }
        /// <summary>
        /// Person_Add leads to the same person menu as LabelOnClicked.
        /// </summary>
        void Button_Clicked(System.Object sender, System.EventArgs e) 
        {
            if (sender == Person_Add)
            {
                 CoreMenu.Navigate_To("menu_person");
            }
        }
     }
}

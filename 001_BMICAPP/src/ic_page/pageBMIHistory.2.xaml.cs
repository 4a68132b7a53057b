using BMI_CAPP.ic_helper;
using BMI_CAPP.ic_helper.BMI;
using bmicalc;
using CoreB7.helper;
using Forms9Patch;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BMI_CAPP.ic_page
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class pageBMIHistory : ContentPage
    {
        public pageBMIHistory()
        {
            InitializeComponent();

            // The delete button is set up once when the page is built, not on each appearance.
            BMIHistoryDelete_Enable();
        }




        //Refresh BMI-History Base
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The picker is filled before the list is built, so both reflect the current database
            // each time the page appears.
            Person_Name_Picker_Filling();
            BMIHistory_List();
        }



        //Delete all saved BMIs
        private async void ButtonWithBusyIndicator_Clicked(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                // The confirmation dialog is awaited on the main thread; nothing is deleted unless
                // the user answers with the Yes button.
                if (await DisplayAlert(Translator.Instance["Delete_All_BMI_Occur"], Translator.Instance["Are_You_Sure"], Translator.Instance["Yes"], Translator.Instance["No"]))
                {
                    var db = new bmi_database();
                    // The returned count is not used; the list is rebuilt right after so the page
                    // shows the emptied history.
                    Int32 count = db.DeleteAll();
                    BMIHistory_List();
                }
            });
        }




        //Creates the BMI-History list + Creates the logic for displaying graphics
        void BMIHistory_List()
        {
            new BMIHistoryViewElements(saved_properties_list).Show();
        }




        //Picker
        void Person_Name_Picker_Filling()
        {
            new BMIHistoryViewElements(Person_Name_Picker).PersonPicker();
        }

        void Person_Name_Picker_Changed()
        {
            Update_When_Select(person_id: ((CustomPicker)Person_Name_Picker).Selected_Person_ID);
        }






        //Update - If a person is selected,
        //and the personid is not -1 then update the bmi-history list
        void Update_When_Select(object person_id)
        {
            // A null id or -1 means no real person is selected, so the list is left as it is. The
            // cast assumes the id is a boxed Int32.
            if (person_id != null && (Int32)person_id != -1)
            {
                BMIHistory_List();
            }
        }



        //Lists view events
        private void ListviewItemTabbed(object sender, ItemTappedEventArgs e)
        {
            new ListViewOnItemTabHelper(sender, e).ItemTab();
        }




        //BMI-History Delete Function
        void BMIHistoryDelete_Enable()
        {
            new BMIHistoryViewElements(BMIHistoryDelete).DeleteButton();
        }

    }
}

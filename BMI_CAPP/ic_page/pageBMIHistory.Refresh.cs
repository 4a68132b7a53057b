using System;
using Xamarin.Forms;

namespace BMI_CAPP.ic_page
{
    public partial class pageBMIHistory : ContentPage
    {
        //Refresh BMI-History Base
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The picker is filled before the list is built, so both reflect the current database
            // each time the page appears.
            Person_Name_Picker_Filling();
            BMIHistory_List();
        }

        //Creates the BMI-History list + Creates the logic for displaying graphics
        void BMIHistory_List()
        {
            Refresh_View();
        }

        //Picker
        void Person_Name_Picker_Filling()
        {
            Refresh_Person_List();
        }

        void Person_Name_Picker_Changed()
        {
            Update_When_Select(selected_index: Person_Name_Picker.SelectedIndex);
        }

        //Update - If a person is selected,
        //and the selected index is not -1 then update the bmi-history list
        void Update_When_Select(object selected_index)
        {
            // A null index or -1 means no person is selected, so the list is left as it is. The
            // cast assumes the index is a boxed Int32.
            if (selected_index != null && (Int32)selected_index != -1)
            {
                BMIHistory_List();
            }
        }
    }
}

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
            Update_When_Select(person_id: Person_Name_Picker.SelectedIndex);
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
    }
}

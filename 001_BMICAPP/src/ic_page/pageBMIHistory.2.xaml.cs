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
    }
}

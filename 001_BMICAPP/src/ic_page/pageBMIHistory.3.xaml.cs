using CoreB7;
using CoreB7.helper;
using BMI_CAPP.ic_helper;
using BMI_CAPP.ic_model;
using BMI_CAPP.ic_viewmodel;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BMI_CAPP.ic_page
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class pageBMIHistory : ContentPage
    {
        /// <summary>
        /// Static field shared across all instances; it stays null until something assigns it, so
        /// callers must check for null first.
        /// </summary>
        public static pageBMIHistory thisPage = null;

        /// <summary>
        /// Static list, so every instance of this page shares and keeps the same entries.
        /// </summary>
        private static List<viewmodelBMI_History> bmi_List_Prepare = new List<BMI_CAPP.ic_viewmodel.viewmodelBMI_History>();
    }
}

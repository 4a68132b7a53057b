using System.Collections.Generic;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BMI_CAPP.ic_class;
using BMI_CAPP.ic_database;
using BMI_CAPP.ic_helper;
using BMI_CAPP.ic_view;
using BMI_CAPP.ic_viewmodel;

using CoreB7.extension;
using CoreB7.helper;

namespace BMI_CAPP.ic_page;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class pageBMI_Calculator_Form : ContentPage
{
	/// <summary>
	/// Static, so one dictionary is shared by every instance of this page and outlives each page.
	/// </summary>
	static Dictionary<string, viewmodelBMI_Table> bmi_List_Prepare = [];
}

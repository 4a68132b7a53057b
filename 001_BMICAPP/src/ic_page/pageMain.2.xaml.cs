using System.Collections.Generic;

using Xamarin.Forms;

using BMI_CAPP.ic_viewmodel;

namespace BMI_CAPP.ic_page
{
	public partial class pageMain : ContentPage
	{
		#region PeopleName

		/// <summary>
		/// Static, so every pageMain instance shares this one dictionary and its entries.
		/// </summary>
		private static Dictionary<string, viewmodelBMI_Table> bmi_List_Prepare = new Dictionary<string, viewmodelBMI_Table>();

		#endregion
	}
}

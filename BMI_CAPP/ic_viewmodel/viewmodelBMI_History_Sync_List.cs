/*
 * Plain data holder with the same stored fields as viewmodelBMI_History, without derived
 * properties or a constructor, set field by field through the setters.
 */
using System;

namespace BMI_CAPP.ic_viewmodel
{
	public class viewmodelBMI_History_Sync_List
	{
		public int BMI_History_ID { get; set; }
		public string BMI_History_UserSex { get; set; }
		public int BMI_History_UserAge { get; set; }
		/// <summary>
		/// int here, while viewmodelBMI_History keeps a double, so copying a value across needs an
		/// explicit conversion.
		/// </summary>
		public int BMI_History_UserBMI { get; set; }

		public double BMI_History_UserHeightCM { get; set; }
		public double BMI_History_UserHeightFT { get; set; }
		public double BMI_History_UserHeightIN { get; set; }
		public string BMI_History_UserHeightPicker { get; set; }
		public double BMI_History_UserHeightInCM { get; set; }

		public double BMI_History_UserWeightKg { get; set; }
		public double BMI_History_UserWeightLB { get; set; }
		public string BMI_History_UserWeightPicker { get; set; }
		public double BMI_History_UserWeightInKG { get; set; }
		
		public string BMI_History_BMI_State { get; set; }
		public DateTime BMI_History_Insert_DateTime { get; set; }
	}
}

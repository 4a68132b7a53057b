/*
 * Holds one point for the BMI statistics view. The constructor fills only the date-derived fields
 * from the given time; BMI, weight and state are left for the caller to set. Month and year are
 * taken from the DateTime as passed, without any local-clock conversion.
 */
using System;
using CoreB7;
using CoreB7.debug;

namespace BMI_CAPP.ic_viewmodel
{
	public class viewmodelBMI_History_Stats
	{
		public double BMI_History_UserBMI { get; set; }
		public double BMI_History_UserWeightInKG { get; set; }
		public string BMI_History_BMI_State { get; set; }
		public DateTime BMI_History_Insert_DateTime { get; set; }
		public string BMI_History_Stat_Month { get; set; }
		public string BMI_History_Stat_Month_Name { get; set; }
		public string BMI_History_Stat_Year { get; set; }
		public string BMI_History_Stat_Date { get; set; }
		

		public viewmodelBMI_History_Stats(DateTime BMI_History_Insert_DateTime_In)
		{
			CoreLog.debug("viewmodelBMI_History_Stats add",
				false);
			
			this.BMI_History_Insert_DateTime = BMI_History_Insert_DateTime_In;
			// Month.ToString has no leading zero (March gives "3"), so sorting these strings does
			// not put the months in calendar order.
			this.BMI_History_Stat_Month = BMI_History_Insert_DateTime_In.Month.ToString();
			this.BMI_History_Stat_Month_Name = CoreClock.getMonthName(BMI_History_Insert_DateTime_In.Month);
			this.BMI_History_Stat_Year = BMI_History_Insert_DateTime_In.Year.ToString();
			// A display string from getDateTimeShort, not the "yyyy_MM_dd" key that
			// viewmodelBMI_History builds.
			this.BMI_History_Stat_Date = CoreClock.getDateTimeShort(BMI_History_Insert_DateTime_In,
				CoreClock.Clock_Format_Local);
			
			CoreLog.debug("viewmodelBMI_History_Stats added " + this.BMI_History_Stat_Year +
			              " " + this.BMI_History_Stat_Month_Name,
				false);
		}
	}
}

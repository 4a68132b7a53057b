/*
 * Wraps one stored BMI measurement for display. The constructor copies every value, then derives a
 * local date label and a sortable day key from the insert time. Read-only properties turn the sex
 * code and the chosen height and weight units into flags and display text. Both metric and
 * imperial values are kept, and the picker strings decide which of them is shown.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using CoreB7;
using CoreB7.debug;
using Xamarin.Forms;

namespace BMI_CAPP.ic_viewmodel
{
	public class viewmodelBMI_History
	{
		public int BMI_History_ID { get; set; }
		public string BMI_History_UserSex { get; set; }

		/// <summary>
		/// True only for the exact code "w"; null or any other string gives false. A code other
		/// than "w", "m" or "d" leaves all three flags false.
		/// </summary>
		public bool BMI_History_UserSexIsWoman
		{
			get
			{
				if (this.BMI_History_UserSex == "w")
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}
		
		public bool BMI_History_UserSexIsMan
		{
			get
			{
				if (this.BMI_History_UserSex == "m")
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}
		
		public bool BMI_History_UserSexIsDiverse
		{
			get
			{
				if (this.BMI_History_UserSex == "d")
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}

		public int BMI_History_UserAge { get; set; }
		public double BMI_History_UserBMI { get; set; }

		public double BMI_History_UserHeightCM { get; set; }
		public double BMI_History_UserHeightFT { get; set; }
		public double BMI_History_UserHeightIN { get; set; }
		public string BMI_History_UserHeightPicker { get; set; }
		public double BMI_History_UserHeightInCM { get; set; }

		/// <summary>
		/// Picker "cm" gives centimetres with up to two decimals, e.g. 172.5 gives "172.5 cm". Any
		/// other picker, null included, joins feet and inches with a double-quote mark, e.g. 5 and
		/// 7.5 give "5\"7.5". CoreRun.System_Culture sets the decimal separator.
		/// </summary>
		public string BMI_History_UserHeightText
		{
			get
			{
				if (this.BMI_History_UserHeightPicker == "cm")
				{
					return BMI_History_UserHeightCM.ToString("0.##",
						CoreRun.System_Culture) + " cm";
				}
				else
				{
					return BMI_History_UserHeightFT.ToString("0.#",
							CoreRun.System_Culture) + "\"" +
						BMI_History_UserHeightIN.ToString("0.#",
							CoreRun.System_Culture);
				}
			}
		}

		public double BMI_History_UserWeightKg { get; set; }
		public double BMI_History_UserWeightLB { get; set; }
		public string BMI_History_UserWeightPicker { get; set; }
		public double BMI_History_UserWeightInKG { get; set; }
		
		/// <summary>
		/// Only "lb" shows pounds; any other picker, null included, shows kilograms. "0.#" drops a
		/// zero fraction, so 70.0 gives "70 Kg" and 70.4 gives "70.4 Kg".
		/// </summary>
		public string BMI_History_UserWeightText
		{
			get
			{
				if (this.BMI_History_UserWeightPicker == "lb")
				{
					return BMI_History_UserWeightLB.ToString("0.#",
						CoreRun.System_Culture) + " lb";
				}
				else
				{
					return BMI_History_UserWeightKg.ToString("0.#",
						CoreRun.System_Culture) + " Kg";
				}
			}
		}
		
		public string BMI_History_BMI_State { get; set; }
		public DateTime BMI_History_Insert_DateTime { get; set; }
		public string BMI_History_Insert_DateTime_Local { get; set; }
		public string BMI_History_Stat_Date { get; set; }
		
		/// <summary>
		/// Each read builds a new Command whose action does nothing.
		/// </summary>
		public ICommand OpenVoucherCommand
		{
			get
			{
				return new Command((e) => { });
			}
		}
		
		/// <summary>
		/// Stores the arguments without checking or converting them, so metric and imperial values
		/// that disagree are kept as passed.
		/// </summary>
		public viewmodelBMI_History(
			int BMI_History_ID_In,
			string BMI_History_UserSex_In,
			int BMI_History_UserAge_In,
			double BMI_History_UserBMI_In,
			double BMI_History_UserHeightCM_In,
			double BMI_History_UserHeightFT_In,
			double BMI_History_UserHeightIN_In,
			string BMI_History_UserHeightPicker_In,
			double BMI_History_UserHeightInCM_In,
			double BMI_History_UserWeightKg_In,
			double BMI_History_UserWeightLB_In,
			string BMI_History_UserWeightPicker_In,
			double BMI_History_UserWeightInKG_In,
			string BMI_History_BMI_State_In,
			DateTime BMI_History_Insert_DateTime_In)
		{
			CoreLog.debug("viewmodelBMI_History add " + BMI_History_ID_In.ToString(), false);
			
			this.BMI_History_ID = BMI_History_ID_In;
			this.BMI_History_UserSex = BMI_History_UserSex_In;
			this.BMI_History_UserAge = BMI_History_UserAge_In;
			this.BMI_History_UserBMI = BMI_History_UserBMI_In;
			this.BMI_History_UserHeightCM = BMI_History_UserHeightCM_In;
			this.BMI_History_UserHeightFT = BMI_History_UserHeightFT_In;
			this.BMI_History_UserHeightIN = BMI_History_UserHeightIN_In;
			this.BMI_History_UserHeightPicker = BMI_History_UserHeightPicker_In;
			this.BMI_History_UserHeightInCM = BMI_History_UserHeightInCM_In;
			this.BMI_History_UserWeightKg = BMI_History_UserWeightKg_In;
			this.BMI_History_UserWeightLB = BMI_History_UserWeightLB_In;
			this.BMI_History_UserWeightPicker = BMI_History_UserWeightPicker_In;
			this.BMI_History_UserWeightInKG = BMI_History_UserWeightInKG_In;
			this.BMI_History_BMI_State = BMI_History_BMI_State_In;
			this.BMI_History_Insert_DateTime = BMI_History_Insert_DateTime_In;
			// A display string in the local clock format, unlike the fixed-format key below.
			this.BMI_History_Insert_DateTime_Local = CoreClock.getDateTimeShort(
				this.BMI_History_Insert_DateTime,
				CoreClock.Clock_Format_Local);
			// Invariant culture gives digits and underscores whatever the device culture is, so
			// these keys group and sort the same on every device; the day is the local one the
			// label shows.
			this.BMI_History_Stat_Date = CoreClock.ToFormat(this.BMI_History_Insert_DateTime, CoreClock.Clock_Format_Local).ToString(
				"yyyy_MM_dd",
				CultureInfo.InvariantCulture);
		}
	}
}

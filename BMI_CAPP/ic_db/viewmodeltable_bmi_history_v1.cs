/*
 * Plain property bag with the same user-facing fields as a stored history row. It carries no
 * SQLite attributes and no sync columns, and it holds the insert time as a long timestamp rather
 * than a DateTime.
 */
using BMI_CAPP.ic_viewmodel;

namespace BMI_CAPP.ic_db
{
   public class viewmodeltable_bmi_history_v1
   {
      public int BMI_History_ID { get; set; }

      public string BMI_History_UserSex { get; set; }

      public int BMI_History_UserAge { get; set; }

      public double BMI_History_UserBMI { get; set; }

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

      /// <summary>
      /// A numeric timestamp in place of the row's DateTime insert time.
      /// </summary>
      public long BMI_History_Insert_Timestamp { get; set; }
   }

}

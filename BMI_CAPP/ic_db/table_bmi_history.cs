/*
 * Maps one stored BMI measurement to the SQLite table "bmi_history". The row keeps the raw input
 * for each unit choice alongside the normalised cm and kg values, plus columns that track syncing
 * with a server.
 */
using System;

namespace BMI_CAPP.ic_db
{
   [SQLite.Table("bmi_history")]
   public class table_bmi_history
   {
      /// <summary>
      /// Left for SQLite to assign on insert.
      /// </summary>
      [SQLite.PrimaryKey, SQLite.AutoIncrement]
      public int BMI_History_ID { get; set; }

      [SQLite.Indexed]
      public string BMI_History_Hash_For_Server { get; set; }

      [SQLite.Indexed]
      public int BMI_History_ID_On_Server { get; set; }

      /// <summary>
      /// Indexed so that rows can be filtered by the person they belong to.
      /// </summary>
      [SQLite.Indexed]
      public int Person_ID { get; set; }

      public string BMI_History_UserSex { get; set; }

      public int BMI_History_UserAge { get; set; }

      public double BMI_History_UserBMI { get; set; }

      public double BMI_History_UserHeightCM { get; set; }

      public double BMI_History_UserHeightFT { get; set; }

      public double BMI_History_UserHeightIN { get; set; }

      public string BMI_History_UserHeightPicker { get; set; }

      /// <summary>
      /// Height converted to cm whatever unit was entered; the raw CM, FT and IN columns keep the
      /// original input.
      /// </summary>
      public double BMI_History_UserHeightInCM { get; set; }

      public double BMI_History_UserWeightKg { get; set; }

      public double BMI_History_UserWeightLB { get; set; }

      public string BMI_History_UserWeightPicker { get; set; }

      /// <summary>
      /// Weight converted to kg whatever unit was entered.
      /// </summary>
      public double BMI_History_UserWeightInKG { get; set; }

      /// <summary>
      /// Holds a band key such as "N" or "O1", indexed for lookups by state.
      /// </summary>
      [SQLite.Indexed]
      public string BMI_History_BMI_State { get; set; }

      public DateTime BMI_History_Insert_DateTime { get; set; }

      public DateTime BMI_History_Last_Server_Sync_DateTime { get; set; }

      /// <summary>
      /// Indexed so that rows can be selected by their sync status.
      /// </summary>
      [SQLite.Indexed]
      public string BMI_History_Status_For_Server { get; set; }
   }


}

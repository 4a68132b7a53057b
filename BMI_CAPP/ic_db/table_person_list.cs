/*
 * Maps one person's profile to the SQLite table "person_list": name, picture, sex, birth date,
 * height in each unit, a goal BMI and server sync fields.
 */
using System;

namespace BMI_CAPP.ic_db
{
   [SQLite.Table("person_list")]
   public class table_person_list
   {
      /// <summary>
      /// Left for SQLite to assign on insert.
      /// </summary>
      [SQLite.PrimaryKey, SQLite.AutoIncrement]
      public int Person_ID { get; set; }

      [SQLite.Indexed]
      public string Person_Hash_For_Server { get; set; }

      [SQLite.Indexed]
      public int Person_ID_On_Server { get; set; }

      [SQLite.Indexed]
      public string Person_Name { get; set; }

      [SQLite.Indexed]
      public string Person_Picture_Local { get; set; }

      public string Person_Sex { get; set; }

      /// <summary>
      /// Stores a birth date rather than an age, so any age has to be computed from it.
      /// </summary>
      public DateTime Person_Birth_Date { get; set; }

      public double Person_HeightCM { get; set; }

      public double Person_HeightFT { get; set; }

      public double Person_HeightIN { get; set; }

      public string Person_HeightPicker { get; set; }

      /// <summary>
      /// Height converted to cm whatever unit was picked.
      /// </summary>
      public double Person_HeightInCM { get; set; }

      /// <summary>
      /// Target BMI value for this person.
      /// </summary>
      public double Person_Goal_BMI { get; set; }

      public DateTime Person_Insert_DateTime { get; set; }

      public DateTime Person_Last_Update_DateTime { get; set; }

      public DateTime Person_Last_Server_Sync_DateTime { get; set; }

      /// <summary>
      /// Indexed so that rows can be selected by their sync status.
      /// </summary>
      [SQLite.Indexed]
      public string Person_Status_For_Server { get; set; }

   }


}

/*
 * Implements the database lifecycle hooks that CoreB7 gets through the Xamarin.Forms dependency
 * service, as the assembly attribute registers this class. Migrate_DB_Check_Before_Renew rebuilds
 * bmi_history when the database started at version 5 or lower. It reads the old rows through the
 * v1 view model, drops and recreates the table, and reinserts each row with Person_ID 0 and a
 * converted DateTime. Migrate_DB_Check_After_Renew fills in a missing server status, hash and sync
 * time on history and person rows, so Sync_User_Data later treats them as never synced.
 * DB_Is_Startet refreshes the person list, and the other hooks only log.
 */
using System.Collections.Generic;
using SQLite;
using Newtonsoft.Json;

using CoreB7;
using CoreB7.debug;
using BMI_CAPP.ic_pagemodel;
using BMI_CAPP.ic_db;

[assembly: Xamarin.Forms.Dependency(typeof(BMI_CAPP.ic_service.classDB_Manager))]
namespace BMI_CAPP.ic_service
{
    class classDB_Manager : CoreB7.interfaces.IDB_Manager
    {
        public void Migrate_DB_Check_Before_Renew()
        {
            CoreLog.debug("CoreDB IDB_Helper Migrate_DB_Check_Before_Renew");

            // -- Migrate 5 zu 6 --
            if (CoreDB.DB_Version_At_Start <= 5) 
            {
                // -- Get Old BMI_History --
                List<viewmodeltable_bmi_history_v1> Table_BMI_Old = new List<viewmodeltable_bmi_history_v1>();
                // When the table does not exist the list stays empty, so the drop and recreate
                // still run but nothing is reinserted.
                if (CoreDB.TableExists("bmi_history"))
                {
                    // The old rows are read in ascending timestamp order, so the reinsert follows
                    // that order; the condition where 1 matches every row.
                    Table_BMI_Old = CoreDB.Query<viewmodeltable_bmi_history_v1>("SELECT * FROM bmi_history where 1 order by BMI_History_Insert_Timestamp ASC");
                }

                // -- Drop BMI_History Table --
                CoreLog.debug("CoreDB clearDB create table_bmi_history");
                // The old rows must be read before this point, because dropping the table discards
                // them; the recreate applies the current table_bmi_history schema.
                CoreDB.DropTable(new TableMapping(typeof(table_bmi_history)));
                CoreDB.CreateTable(typeof(table_bmi_history));

                // -- Insert New BMI_History --
                if (Table_BMI_Old.Count > 0)
                {
                    foreach (viewmodeltable_bmi_history_v1 Old_BMI in Table_BMI_Old)
                    {
                        // BMI_History_ID is carried over, so migrated rows keep their IDs, while
                        // every row gets Person_ID 0. The old stored timestamp becomes a DateTime
                        // through CoreClock using the UTC format.
                        table_bmi_history New_BMI = new table_bmi_history
                        {
                            BMI_History_ID = Old_BMI.BMI_History_ID,
                            Person_ID = 0,
                            BMI_History_UserSex = Old_BMI.BMI_History_UserSex,
                            BMI_History_UserAge = Old_BMI.BMI_History_UserAge,
                            BMI_History_UserBMI = Old_BMI.BMI_History_UserBMI,
                            BMI_History_UserHeightCM = Old_BMI.BMI_History_UserHeightCM,
                            BMI_History_UserHeightFT = Old_BMI.BMI_History_UserHeightFT,
                            BMI_History_UserHeightIN = Old_BMI.BMI_History_UserHeightIN,
                            BMI_History_UserHeightPicker = Old_BMI.BMI_History_UserHeightPicker,
                            BMI_History_UserHeightInCM = Old_BMI.BMI_History_UserHeightInCM,
                            BMI_History_UserWeightKg = Old_BMI.BMI_History_UserWeightKg,
                            BMI_History_UserWeightLB = Old_BMI.BMI_History_UserWeightLB,
                            BMI_History_UserWeightPicker = Old_BMI.BMI_History_UserWeightPicker,
                            BMI_History_UserWeightInKG = Old_BMI.BMI_History_UserWeightInKG,
                            BMI_History_BMI_State = Old_BMI.BMI_History_BMI_State,
                            BMI_History_Insert_DateTime = CoreClock.ToDateTimeCorrect(Old_BMI.BMI_History_Insert_Timestamp, CoreClock.Clock_Format_UTC)
                        };
                        CoreLog.debug("CoreDB " + JsonConvert.SerializeObject(New_BMI));
                        CoreDB.Insert(New_BMI);
                    }
                }
            }
        }


        public void Migrate_DB_Check_After_Renew()
        {
            CoreLog.debug("CoreDB IDB_Helper Migrate_DB_Check_After_Renew");
            // An exception in any step is reported and swallowed, so updates that ran before the
            // failure stay in place.
            try
            {
                // -- Setze alle fehlende Status --
                CoreDB.Execute("update bmi_history set BMI_History_Status_For_Server=? where BMI_History_Status_For_Server IS NULL", "Active");
                CoreDB.Execute("update person_list set Person_Status_For_Server=? where Person_Status_For_Server IS NULL", "Active");

                // Setze alle bmi_history Hashes
                List<table_bmi_history> All_BMI_History = CoreDB.Query<table_bmi_history>("select * from bmi_history where BMI_History_Hash_For_Server IS NULL");
                foreach (table_bmi_history BMI_History_Table in All_BMI_History)
                {
                    // Each row gets its own hash from CoreMaster.SyncHash. The sync time
                    // DateTime.MinValue is the value Sync_User_Data selects as never synced, so
                    // these rows are sent on the next sync.
                    BMI_History_Table.BMI_History_Hash_For_Server = CoreMaster.SyncHash();
                    BMI_History_Table.BMI_History_Last_Server_Sync_DateTime = System.DateTime.MinValue;
                    CoreDB.Update(BMI_History_Table);
                }

                // Setze alle person_list Hashes
                List<table_person_list> All_person_list = CoreDB.Query<table_person_list>("select * from person_list where Person_Hash_For_Server IS NULL");
                foreach (table_person_list person_list_Table in All_person_list)
                {
                    person_list_Table.Person_Hash_For_Server = CoreMaster.SyncHash();
                    person_list_Table.Person_Last_Server_Sync_DateTime = System.DateTime.MinValue;
                    CoreDB.Update(person_list_Table);
                }
            }
            catch (System.Exception ex)
            {
                CoreExceptionHandler.SentryException(ex);
            }
        }


        public void DB_Is_Hardcopy()
        {
            CoreLog.debug("CoreDB IDB_Helper DB_Is_Hardcopy");
        }


        public void Fill_Empty_DB_By_User()
        {
            CoreLog.debug("classDB_Manager Fill_Empty_DB");
        }


        public void Fill_Empty_DB_Force()
        {
            CoreLog.debug("classDB_Manager Fill_Empty_DB_Force");
        }


        public void DB_Is_Startet()
        {
            CoreLog.debug("CoreDB IDB_Manager DB_Is_Startet");
            try
            {
                // A failed refresh is reported rather than thrown, so the start of the database is
                // not interrupted.
                Pagemodel_Holder.Pagemodel_Global_Instance.Refresh_Person_List();
            }
            catch (System.Exception ex)
            {
                CoreExceptionHandler.SentryException(ex);
            }
        }
    } // Class End
} // Namespace End

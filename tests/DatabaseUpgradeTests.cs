/*
 * Builds a version-5 database by hand in a fresh data folder, with the old bmi_history layout and
 * three rows, then starts the app on it twice. After each start, user_version must be 18. The
 * upgraded rows must keep their BMI and times and gain person id 0, an Active status and a
 * non-empty hash. The second start must change neither ids nor hashes, so the carry-over runs only
 * once.
 */
using System;
using System.IO;
using System.Linq;
using BMI_CAPP.ic_db;
using SQLite;
using Xunit;

namespace BMI.Tests
{
    public class DatabaseUpgradeTests
    {
        [Fact]
        public void Version_5_history_is_carried_into_new_table_once()
        {
            string Data_Folder = Path.Combine(Path.GetTempPath(), "bmi_test_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Data_Folder);
            string Database_Path = Path.Combine(Data_Folder, "bmicalc.db3");
            long[] Timestamps = { 1500000000, 1500086400, 1600000000 };
            using (var Old_Database = new SQLiteConnection(Database_Path))
            {
                Old_Database.Execute("CREATE TABLE bmi_history (BMI_History_ID INTEGER PRIMARY KEY AUTOINCREMENT, BMI_History_UserSex TEXT, BMI_History_UserAge INTEGER, BMI_History_UserBMI REAL, BMI_History_UserHeightCM REAL, BMI_History_UserHeightFT REAL, BMI_History_UserHeightIN REAL, BMI_History_UserHeightPicker TEXT, BMI_History_UserHeightInCM REAL, BMI_History_UserWeightKg REAL, BMI_History_UserWeightLB REAL, BMI_History_UserWeightPicker TEXT, BMI_History_UserWeightInKG REAL, BMI_History_BMI_State TEXT, BMI_History_Insert_Timestamp INTEGER)");
                // Rows are inserted newest first, so the old ids run against time. The comparison
                // below therefore sorts by time rather than relying on id order.
                foreach (long Timestamp in Timestamps.Reverse())
                {
                    Old_Database.Execute("INSERT INTO bmi_history (BMI_History_UserSex, BMI_History_UserAge, BMI_History_UserBMI, BMI_History_UserHeightCM, BMI_History_UserHeightPicker, BMI_History_UserHeightInCM, BMI_History_UserWeightKg, BMI_History_UserWeightPicker, BMI_History_UserWeightInKG, BMI_History_BMI_State, BMI_History_Insert_Timestamp) VALUES ('m', 30, 22.9, 175, 'cm', 175, 70, 'Kg', 70, 'N', ?)", Timestamp);
                }
                // The schema version the app finds on start; Read_History expects 18 afterwards.
                Old_Database.Execute("PRAGMA user_version = 5");
            }

            AppDriver.Start(Data_Folder);
            var Rows = Read_History(Database_Path);
            AppDriver.Start(Data_Folder);
            var Rows_Again = Read_History(Database_Path);

            // The times are stored as UTC ticks and read back without a kind.
            Assert.Equal(Timestamps.Select(Timestamp => DateTimeOffset.FromUnixTimeSeconds(Timestamp).UtcDateTime).OrderBy(Time => Time),
                Rows.Select(Row => Row.BMI_History_Insert_DateTime).OrderBy(Time => Time));
            Assert.All(Rows, Row =>
            {
                Assert.Equal(0, Row.Person_ID);
                Assert.Equal(22.9, Row.BMI_History_UserBMI);
                Assert.Equal("Active", Row.BMI_History_Status_For_Server);
                Assert.False(string.IsNullOrEmpty(Row.BMI_History_Hash_For_Server));
            });
            // Identical ids and hashes after the second start show the rows were neither copied
            // again nor rehashed.
            Assert.Equal(Rows.Select(Row => (Row.BMI_History_ID, Row.BMI_History_Hash_For_Server)), Rows_Again.Select(Row => (Row.BMI_History_ID, Row.BMI_History_Hash_For_Server)));
        }

        static System.Collections.Generic.List<table_bmi_history> Read_History(string Database_Path)
        {
            using var Database = new SQLiteConnection(Database_Path);
            // Every read first checks the schema version the app left behind.
            Assert.Equal(18, Database.ExecuteScalar<int>("PRAGMA user_version"));
            return Database.Query<table_bmi_history>("SELECT * FROM bmi_history ORDER BY BMI_History_ID");
        }
    }
}

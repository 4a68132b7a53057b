using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SQLite;
using Xamarin.Forms;
using CoreB7.debug;
using CoreB7.interfaces;

namespace CoreB7
{
    /// <summary>
    /// The app's SQLite database in the data folder. The schema version is kept in the database
    /// itself (PRAGMA user_version).
    /// </summary>
    public static class CoreDB
    {
        public static bool DB_Connection_Run_In_Task = false;
        public static string DB_Name = "core.db3";
        public static int DB_Version_Now = 1;
        public static int DB_Version_At_Start = 0;
        public static Dictionary<string, Type> App_Databases = new Dictionary<string, Type>();
        public static List<string> App_Databases_Prefilled = new List<string>();

        static SQLiteConnection Connection;

        public static string DB_Path => Path.Combine(Xamarin.Essentials.FileSystem.AppDataDirectory, DB_Name);

        /// <summary>
        /// Opens the database, creates or renews the tables of App_Databases (new columns are added,
        /// rows kept) and stores the current version. An older database runs the project's hooks
        /// around the renewal; a new one is filled by Fill_Empty_DB_Force.
        /// </summary>
        public static void Initialize()
        {
            Connection?.Close();
            Connection = new SQLiteConnection(DB_Path);
            IDB_Manager DB_Manager = DependencyService.Get<IDB_Manager>();

            DB_Version_At_Start = Connection.ExecuteScalar<int>("PRAGMA user_version");
            CoreLog.debug($"CoreDB Initialize {DB_Path} version {DB_Version_At_Start} now {DB_Version_Now}", false);

            bool Is_New = DB_Version_At_Start == 0 && !App_Databases.Keys.Any(TableExists);
            if (DB_Version_At_Start < DB_Version_Now)
            {
                if (!Is_New)
                {
                    DB_Manager?.Migrate_DB_Check_Before_Renew();
                }
                foreach (Type Table in App_Databases.Values)
                {
                    CreateTable(Table);
                }
                if (!Is_New)
                {
                    DB_Manager?.Migrate_DB_Check_After_Renew();
                }
                Connection.Execute($"PRAGMA user_version = {DB_Version_Now}");
            }
            if (Is_New)
            {
                DB_Manager?.Fill_Empty_DB_Force();
            }
            DB_Manager?.DB_Is_Startet();
        }

        public static List<T> Query<T>(string Query_Text, params object[] Args) where T : new()
        {
            return Connection.Query<T>(Query_Text, Args);
        }

        public static int Execute(string Query_Text, params object[] Args)
        {
            return Connection.Execute(Query_Text, Args);
        }

        public static int Insert(object Row)
        {
            return Connection.Insert(Row);
        }

        public static int Update(object Row)
        {
            return Connection.Update(Row);
        }

        public static bool TableExists(string Table_Name)
        {
            return Connection.ExecuteScalar<int>("SELECT count(*) FROM sqlite_master WHERE type='table' AND name=?", Table_Name) > 0;
        }

        public static void CreateTable(Type Table)
        {
            Connection.CreateTable(Table);
        }

        public static void DropTable(TableMapping Table)
        {
            Connection.DropTable(Table);
        }

        /// <summary>
        /// Text typed by the user as it is stored: trimmed, without control characters. Values reach
        /// SQL as parameters, so no quoting is needed.
        /// </summary>
        public static string Escape(string Text)
        {
            return new string((Text ?? "").Trim().Where(c => !Char.IsControl(c)).ToArray());
        }
    }
}

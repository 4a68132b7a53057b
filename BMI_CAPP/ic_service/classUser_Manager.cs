/*
 * Implements the user hooks for CoreB7. Login and logout do nothing; the work happens in
 * Sync_User_Data. It collects the person and history rows to send, passes them per table to
 * CoreUserSync.Sync_Tables, and writes the returned rows back by matching hashes, so local IDs are
 * kept. Table_Has_Changes is shared state that each sync clears and refills. After the write-back,
 * a change to person_list refreshes the global person list.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using CoreB7;
using CoreB7.config;
using CoreB7.debug;
using CoreB7.viewmodel;
using Microcharts;

using BMI_CAPP.ic_db;
using Xamarin.Forms;
using SkiaSharp;
using BMI_CAPP.ic_pagemodel;

[assembly: Xamarin.Forms.Dependency(typeof(BMI_CAPP.ic_service.classUser_Manager))]
namespace BMI_CAPP.ic_service
{
	class classUser_Manager : CoreB7.interfaces.IUser_Manager
    {
		/// <summary>
		/// Cleared at the start of every sync, so it holds only the tables of the latest run.
		/// </summary>
		List<string> Table_Has_Changes = new List<string>(); // Wird verwendet für die Items welche Änderungen haben

		public void User_Has_Login()
        {

        }

		public void User_Has_Logout()
        {

        }

		/// <summary>
		/// Sends the rows of the synced tables changed since their last sync (new, deleted or edited)
		/// and takes back what the server holds new: rows are matched by their hash, and history rows
		/// find their person through the person's hash. The lists of the tables with changes are
		/// refreshed; with Force_Sync all synced lists are. False when the sync failed.
		/// </summary>
		public bool Sync_User_Data(bool Force_Sync)
		{
			CoreLog.debug("classUser_Manager Sync_User_Data " + Force_Sync);
			try
			{
				Table_Has_Changes.Clear();
				Dictionary<string, List<CoreUserSync_Row>> Rows_Changed = new Dictionary<string, List<CoreUserSync_Row>>()
				{
					{ "person_list", new List<CoreUserSync_Row>() },
					{ "bmi_history", new List<CoreUserSync_Row>() }
				};
				// A person is sent when its sync time is still DateTime.MinValue or when it was
				// updated after its last sync.
				foreach (table_person_list Person in CoreDB.Query<table_person_list>("select * from person_list where Person_Last_Server_Sync_DateTime=? or Person_Last_Update_DateTime>Person_Last_Server_Sync_DateTime", System.DateTime.MinValue))
				{
					Rows_Changed["person_list"].Add(new CoreUserSync_Row { Row_Hash = Person.Person_Hash_For_Server, Row_ID_On_Server = Person.Person_ID_On_Server, Row_Status = Person.Person_Status_For_Server, Row_Data = JObject.FromObject(Person) });
				}
				// History rows are sent only while their sync time is still DateTime.MinValue.
				foreach (table_bmi_history History in CoreDB.Query<table_bmi_history>("select * from bmi_history where BMI_History_Last_Server_Sync_DateTime=?", System.DateTime.MinValue))
				{
					JObject History_Data = JObject.FromObject(History);
					// The person's hash is attached so the row can be linked to its person on the
					// other side; it is null when no local person has that Person_ID.
					History_Data["Person_Hash_For_Server"] = CoreDB.Query<table_person_list>("select * from person_list where Person_ID=?", History.Person_ID).FirstOrDefault()?.Person_Hash_For_Server;
					Rows_Changed["bmi_history"].Add(new CoreUserSync_Row { Row_Hash = History.BMI_History_Hash_For_Server, Row_ID_On_Server = History.BMI_History_ID_On_Server, Row_Status = History.BMI_History_Status_For_Server, Row_Data = History_Data });
				}

				Dictionary<string, List<CoreUserSync_Row>> Rows_New = CoreUserSync.Sync_Tables(Rows_Changed);
				// A null result means the exchange failed, so nothing is written locally and false
				// is returned.
				if (Rows_New == null)
				{
					return false;
				}
				// One UTC timestamp is stamped on every row written back in this run.
				System.DateTime Sync_Now = CoreClock.DateTimeNow(CoreClock.Clock_Format_UTC);
				foreach (string Table_Name in CoreUserConfig.Table_List_Sync_Possible)
				{
					// A table missing from the result leaves Rows null. With Force_Sync set it is
					// still flagged, and the loop below then walks an empty list.
					Rows_New.TryGetValue(Table_Name, out List<CoreUserSync_Row> Rows);
					if (Force_Sync || Rows?.Count > 0)
					{
						Table_Has_Changes.Add(Table_Name);
					}
					foreach (CoreUserSync_Row Row in Rows ?? new List<CoreUserSync_Row>())
					{
						if (Table_Name == "person_list")
						{
							table_person_list Person = Row.Row_Data.ToObject<table_person_list>();
							// The local ID is taken from the row with the same hash, or 0 when
							// there is none, which inserts instead of updating. Example: a
							// returned row whose hash matches local Person_ID 7 updates row 7.
							Person.Person_ID = CoreDB.Query<table_person_list>("select * from person_list where Person_Hash_For_Server=?", Row.Row_Hash).FirstOrDefault()?.Person_ID ?? 0;
							Person.Person_Hash_For_Server = Row.Row_Hash;
							Person.Person_ID_On_Server = Row.Row_ID_On_Server;
							Person.Person_Status_For_Server = Row.Row_Status;
							Person.Person_Last_Server_Sync_DateTime = Sync_Now;
							if (Person.Person_ID == 0) CoreDB.Insert(Person); else CoreDB.Update(Person);
						}
						else if (Table_Name == "bmi_history")
						{
							table_bmi_history History = Row.Row_Data.ToObject<table_bmi_history>();
							History.BMI_History_ID = CoreDB.Query<table_bmi_history>("select * from bmi_history where BMI_History_Hash_For_Server=?", Row.Row_Hash).FirstOrDefault()?.BMI_History_ID ?? 0;
							// Person_ID is resolved through the person hash stored in the row
							// data, and is 0 when no local person has that hash.
							History.Person_ID = CoreDB.Query<table_person_list>("select * from person_list where Person_Hash_For_Server=?", (string)Row.Row_Data["Person_Hash_For_Server"]).FirstOrDefault()?.Person_ID ?? 0;
							History.BMI_History_Hash_For_Server = Row.Row_Hash;
							History.BMI_History_ID_On_Server = Row.Row_ID_On_Server;
							History.BMI_History_Status_For_Server = Row.Row_Status;
							History.BMI_History_Last_Server_Sync_DateTime = Sync_Now;
							if (History.BMI_History_ID == 0) CoreDB.Insert(History); else CoreDB.Update(History);
						}
					}
				}

				foreach (string Table_Name in Table_Has_Changes)
				{
					if (Table_Name == "person_list")
					{
						Pagemodel_Holder.Pagemodel_Global_Instance.Refresh_Person_List();
					}
				}
				return true;
			}
			catch (System.Exception ex)
			{
				CoreExceptionHandler.SentryException(ex);
			}
			// This line is reached only after an exception, which has been reported above.
			return false;
		}
    } // Class End
} // Namespace End

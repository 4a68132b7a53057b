using System.Collections.Generic;

namespace CoreB7.interfaces
{
    /// <summary>
    /// Database hooks of the project, called by CoreDB.Initialize.
    /// </summary>
    public interface IDB_Manager
    {
        void Migrate_DB_Check_Before_Renew();
        void Migrate_DB_Check_After_Renew();
        void DB_Is_Hardcopy();
        void Fill_Empty_DB_By_User();
        void Fill_Empty_DB_Force();
        void DB_Is_Startet();
    }

    /// <summary>
    /// Told which tables changed, so it syncs and refreshes the lists that show them.
    /// </summary>
    public interface IList_Data_Manager
    {
        void Content_Updated(List<string> What_Has_Changed_List, bool Sync_Change = true);
    }

    public interface INotification_Manager
    {
        void Check_All_Notification();
        void Create_Type_Notification(string Notification_Type_In, viewmodelCoreNotification_Interval CoreNotification_Interval_In);
    }

    /// <summary>
    /// The project's pages and menu.
    /// </summary>
    public interface IPage_Manager
    {
        bool Open_Project_Page(string Page_Navigation_Name);
        void Create_Menu();
        void Hide_All_Ads(bool First_Purchased);
        void Check_Flyout_Default_Page(bool Reset_All_Content = false);
        void Lang_Changed_Before();
    }

    /// <summary>
    /// The project's side of the user account. Sync_User_Data returns true when it has synced and
    /// refreshed the changed lists itself.
    /// </summary>
    public interface IUser_Manager
    {
        void User_Has_Login();
        void User_Has_Logout();
        bool Sync_User_Data(bool Force_Sync);
    }
}

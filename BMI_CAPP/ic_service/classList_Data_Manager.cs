using System.Collections.Generic;

using CoreB7;
using CoreB7.debug;
using CoreB7.interfaces;

using Xamarin.Forms;
using AiForms.Renderers;

[assembly: Xamarin.Forms.Dependency(typeof(BMI_CAPP.ic_service.classList_Data_Manager))]
namespace BMI_CAPP.ic_service
{
    class classList_Data_Manager : CoreB7.interfaces.IList_Data_Manager
    {
        /// <summary>
        /// With an empty list nothing happens, not even a sync. When a sync runs for a logged-in
        /// user, the local refresh runs only if the sync failed, as a sync that succeeds has
        /// refreshed the lists itself.
        /// </summary>
        public void Content_Updated(List<string> What_Has_Changed_List, bool Sync_Change = true)
        {
            bool Refresh_Local_Lists = true;
            try
            {
                if (What_Has_Changed_List.Count > 0)
                {
                    if (Sync_Change && CoreRun.Get<int>("User_ID") > 0)
                    {
                        Refresh_Local_Lists = CoreValue.InvertBool(DependencyService.Get<IUser_Manager>().Sync_User_Data(true));
                    }
                    if (Refresh_Local_Lists)
                    {
                        foreach (string Table_Name in What_Has_Changed_List)
                        {
                            // anniversary_list is accepted and ignored; names other than
                            // person_list cause no action.
                            if (Table_Name == "anniversary_list")
                            {
                                
                            }
                            else if (Table_Name == "person_list")
                            {
								BMI_CAPP.ic_pagemodel.Pagemodel_Holder.Pagemodel_Global_Instance.Refresh_Person_List();
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                CoreExceptionHandler.SentryException(ex);
            }
        }
    } // Class End
} // Namespace End

/*
 * Keeps the active people from the local person_list table, sorted by name, as an observable
 * collection that pages can bind to. Refresh_Person_List fills a new collection on the side and
 * then swaps it in on the main thread. The swap raises PropertyChanged, so bound lists rebind to
 * the new collection. The backing field is static, so all instances share one list, but each
 * instance raises only its own change event.
 */
using BMI_CAPP.ic_db;
using BMI_CAPP.ic_viewmodel;
using CoreB7;
using CoreB7.debug;

using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.ComponentModel;

using Xamarin.Essentials;

namespace BMI_CAPP.ic_pagemodel
{
    public class Pagemodel_Global : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        static ObservableCollection<viewmodelPerson_List_Row> person_List_OC;
        public ObservableCollection<viewmodelPerson_List_Row> Person_List_OC
        {

            set
            {
                person_List_OC = value;
                OnPropertyChanged(nameof(Person_List_OC));
            }
            get
            {
                return person_List_OC;
            }
        }

        public async Task<bool> Refresh_Person_List()
        {
            ObservableCollection<viewmodelPerson_List_Row> Person_List_OC_Temp;
            try
            {

                Person_List_OC_Temp = new ObservableCollection<viewmodelPerson_List_Row>();

                List<table_person_list> temp = CoreDB.Query<table_person_list>("select * from person_list where Person_Status_For_Server=? order by Person_Name ASC", "Active");

                foreach (var table_person_list in temp)
                {
                    CoreLog.debug("Pagemodel_Global Refresh_Person_List " + table_person_list.Person_ID.ToString(), false);

                    Person_List_OC_Temp.Add(new viewmodelPerson_List_Row(table_person_list));
                }

                // The swap is queued rather than run here, so the method can return before
                // Person_List_OC holds the new rows.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    Person_List_OC = Person_List_OC_Temp;
                });

            }
            catch (Exception ex)
            {
                CoreExceptionHandler.SentryException(ex, true);
            }


            // The result is true even when the query failed, and in that case the previous list
            // stays in place.
            return true;

        }




    }
}

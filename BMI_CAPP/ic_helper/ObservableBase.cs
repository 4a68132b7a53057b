/*
 * Gives view models change notification: SetProperty stores a new value and raises PropertyChanged
 * only when the value actually differs.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace BMI_CAPP.ic_helper
{
   public class ObservableBase : INotifyPropertyChanged
   {
      public event PropertyChangedEventHandler PropertyChanged;

      /// <summary>
      /// Compares with Object.Equals, so two nulls count as equal and raise nothing. The return
      /// value tells the caller whether the value changed.
      /// </summary>
      protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
      {
         if (Object.Equals(storage, value))
         {
            return false;
         }
         else
         {
           storage = value;
           // Raised after the assignment, so handlers read the new value.
           OnPropertyChanged(propertyName);
           return true;
         }
      }

      /// <summary>
      /// CallerMemberName fills in the calling property's name when no name is given.
      /// </summary>
      protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
      {
         PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
      }

   }
}

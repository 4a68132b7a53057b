/*
 * Wraps page navigation in an ICommand: the command parameter, a page name, is logged and then
 * passed to CoreMenu.Navigate_To.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace BMI_CAPP.ic_event
{
   public class onClickPageChange
   {
      public ICommand OnClickPageChange { get; private set; }

      public onClickPageChange()
      {
         // Command<string> expects the command parameter to be a string page name.
         OnClickPageChange = new Command<string>(PageChange);
      }

      private void PageChange(string pageName)
      {
         CoreB7.debug.CoreLog.debug("onClickPageChange click on " + pageName, false);
         CoreB7.CoreMenu.Navigate_To(pageName);
      }

   }
}

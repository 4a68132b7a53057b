/*
 * Finds the page the user is looking at and puts messages on it: Dialog shows an alert with a
 * translated title and button on that page, and Snackbar only logs its text and keeps it in
 * Snackbar_Text_Last.
 */
using System.Linq;
using Xamarin.Forms;
using CoreB7.debug;
using CoreB7.helper;

namespace CoreB7
{
    /// <summary>
    /// Messages to the user: a dialog on the page shown now, or a short snackbar text.
    /// </summary>
    public static class CoreAlert
    {
        public static string Snackbar_Text_Last = "";

        /// <summary>
        /// The order of checks matters: a modal page on top wins, then a flyout's detail, then a
        /// navigation page's current page; the result is null when no application is running.
        /// </summary>
        public static Page Current_Page()
        {
            Page Page_Shown = Application.Current?.MainPage;
            if (Page_Shown?.Navigation.ModalStack.Count > 0)
            {
                return Page_Shown.Navigation.ModalStack.Last();
            }
            if (Page_Shown is FlyoutPage Flyout)
            {
                Page_Shown = Flyout.Detail;
            }
            return (Page_Shown as NavigationPage)?.CurrentPage ?? Page_Shown;
        }

        public static void Dialog(string Message)
        {
            CoreLog.debug("CoreAlert Dialog " + Message, false);
            Current_Page()?.DisplayAlert(Translator.Instance["Error"], Message, Translator.Instance["OK"]);
        }

        public static void Snackbar(string Message, int Duration_Milliseconds)
        {
            CoreLog.debug("CoreAlert Snackbar " + Message, false);
            Snackbar_Text_Last = Message;
        }
    }
}

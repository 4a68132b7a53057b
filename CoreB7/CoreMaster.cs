using System;
using Xamarin.Forms;
using CoreB7.debug;
using CoreB7.interfaces;

namespace CoreB7
{
    public static class CoreMaster
    {
        /// <summary>
        /// A new unique hash that marks a row for the server sync.
        /// </summary>
        public static string SyncHash()
        {
            return Guid.NewGuid().ToString("N");
        }

        /// <summary>
        /// Runs once the main page is set: builds the side menu.
        /// </summary>
        public static void MainPageStarted()
        {
            CoreLog.debug("CoreMaster MainPageStarted", false);
            DependencyService.Get<IPage_Manager>().Create_Menu();
        }
    }
}

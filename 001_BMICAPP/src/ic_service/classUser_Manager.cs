using System.Collections.Generic;
using Newtonsoft.Json;

using CoreB7;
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
		List<string> Table_Has_Changes = new List<string>(); // Wird verwendet für die Items welche Änderungen haben

		public void User_Has_Login()
        {

        }

		public void User_Has_Logout()
        {

        }

		public bool Sync_User_Data(bool Force_Sync)
		{
			return false;
		}
    } // Class End
} // Namespace End

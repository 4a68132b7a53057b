/*
 * Declares two static methods whose bodies contain no statements.
 */
using CoreB7;
using CoreB7.debug;

namespace BMI_CAPP.ic_class
{
   class Screenshot_Maker
   {
      public static async void Do()
      {

      }

      public static void Fake_Stats()
      {
        
      }

   }
}

/*
 * Runs only the height part of the input validation: it parses either a centimetre value or a
 * feet-plus-inches pair into one centimetre figure. Can_Calculate drops to false on empty or
 * non-numeric input for the chosen unit.
 */
using CoreB7;

namespace BMI_CAPP.ic_class
{
   public class classBMI_Check_Small
   {
      public string UserHeightPicker;

      public string UserHeightCMPlain;

      public string UserHeightFTPlain;

      public string UserHeightINPlain;

      public double UserHeightCMDouble;

      public double UserHeightFTDouble;

      public double UserHeightINDouble;

      public double UserHeightInCMDouble;

      /// <summary>
      /// Starts true and is only cleared; an unrecognised unit leaves it true with the height at 0.
      /// </summary>
      public bool Can_Calculate = true;

      /// <summary>
      /// Never assigned in this class.
      /// </summary>
      public string Error_Text = "";

      public classBMI_Check_Small(string UserHeightPicker_In, string UserHeightCMPlain_In, string UserHeightFTPlain_In, string UserHeightINPlain_In)
      {
         UserHeightPicker = UserHeightPicker_In;
         UserHeightCMPlain = UserHeightCMPlain_In;
         UserHeightFTPlain = UserHeightFTPlain_In;
         UserHeightINPlain = UserHeightINPlain_In;


         // The unit string must be exactly "cm" or "ft + in"; other values skip parsing
         // altogether.
         if (UserHeightPicker == "cm")
         {
            if (UserHeightCMPlain == "")
            {
               Can_Calculate = false;
            }
            else
            if (!CoreValue.IsDec(UserHeightCMPlain))
            {
               Can_Calculate = false;
            }
            else
            {
               UserHeightCMDouble = CoreValue.ParseDouble(UserHeightCMPlain);
               UserHeightInCMDouble = CoreValue.ParseDouble(UserHeightCMPlain);
            }
         }

         if (UserHeightPicker == "ft + in")
         {
            // Both parts are required, so a blank inch field fails even when feet are given.
            if (UserHeightFTPlain == "" || UserHeightINPlain == "")
            {
               Can_Calculate = false;
            }
            else
            if (!CoreValue.IsDec(UserHeightFTPlain) || !CoreValue.IsDec(UserHeightINPlain))
            {
               Can_Calculate = false;
            }
            else
            {
               UserHeightFTDouble = CoreValue.ParseDouble(UserHeightFTPlain);
               UserHeightINDouble = CoreValue.ParseDouble(UserHeightINPlain);
               UserHeightInCMDouble = 0;
               // Example: 6 ft 0 in gives 6 × 30.48 = 182.88 cm.
               UserHeightInCMDouble = UserHeightInCMDouble + (UserHeightFTDouble * 30.48);
               UserHeightInCMDouble = UserHeightInCMDouble + (UserHeightINDouble * 2.54);
            }
         }
      }

   }
}

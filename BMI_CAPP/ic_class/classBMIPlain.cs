/*
 * Validates the raw text fields for age, height and weight, and turns them into numbers according
 * to the chosen height and weight units. Height ends up in centimetres and weight in kilograms.
 * Can_Calculate is set to false if any field that the chosen units need is empty or not numeric;
 * an unrecognised unit leaves its values at 0 and the flag untouched.
 */
using System;
using CoreB7;

namespace BMI_CAPP.ic_class
{
   public class classBMIPlain
   {
      public string UserAgePlain;

      public string UserHeightPicker;

      public string UserHeightCMPlain;

      public string UserHeightFTPlain;

      public string UserHeightINPlain;

      public string UserWeightPicker;

      public string UserWeightKgPlain;

      public string UserWeightLBPlain;

      /// <summary>
      /// Stays 0 when the age text is empty or not numeric.
      /// </summary>
      public int UserAgeInt;

      public double UserHeightCMDouble;

      public double UserHeightFTDouble;

      public double UserHeightINDouble;

      /// <summary>
      /// Height in cm for both units; stays 0 when the height did not parse.
      /// </summary>
      public double UserHeightInCMDouble;

      public double UserWeightKgDouble;

      public double UserWeightLBDouble;

      /// <summary>
      /// Weight in kg for both units; stays 0 when the weight did not parse.
      /// </summary>
      public double UserWeightInKGDouble;

      /// <summary>
      /// Starts true and is only ever cleared, so a single failed field is enough to block the
      /// calculation.
      /// </summary>
      public bool Can_Calculate = true;

      /// <summary>
      /// Not assigned anywhere in this constructor.
      /// </summary>
      public string Error_Text = "";

      public classBMIPlain(string UserAgePlain_In, string UserHeightPicker_In, string UserHeightCMPlain_In, string UserHeightFTPlain_In, string UserHeightINPlain_In, string UserWeightPicker_In, string UserWeightKgPlain_In, string UserWeightLBPlain_In)
      {
         UserAgePlain = UserAgePlain_In;
         UserHeightPicker = UserHeightPicker_In;
         UserHeightCMPlain = UserHeightCMPlain_In;
         UserHeightFTPlain = UserHeightFTPlain_In;
         UserHeightINPlain = UserHeightINPlain_In;
         UserWeightPicker = UserWeightPicker_In;
         UserWeightKgPlain = UserWeightKgPlain_In;
         UserWeightLBPlain = UserWeightLBPlain_In;

         // The empty check runs before CoreValue.IsNum, so empty input never reaches the number
         // test or Int32.Parse.
         if (UserAgePlain == "")
         {
            Can_Calculate = false;
         }
         else
         if (!CoreValue.IsNum(UserAgePlain))
         {
            Can_Calculate = false;
         }
         else
         {
            UserAgeInt = Int32.Parse(UserAgePlain);
         }

         // Unit names are compared exactly, so "cm" and "ft + in" must match the picker text
         // character for character.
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
            // Both feet and inches are required; an inch value of "0" has to be typed, not left
            // blank.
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
               // 30.48 cm per foot and 2.54 cm per inch, so 5 ft 9 in gives 152.4 + 22.86 = 175.26
               // cm.
               UserHeightInCMDouble = UserHeightInCMDouble + (UserHeightFTDouble * 30.48);
               UserHeightInCMDouble = UserHeightInCMDouble + (UserHeightINDouble * 2.54);
            }
         }

         // The kilogram unit is matched as "Kg" with a capital K, while pounds are matched as
         // "lb".
         if (UserWeightPicker == "Kg")
         {
            if (UserWeightKgPlain == "")
            {
               Can_Calculate = false;
            }
            else
            if (!CoreValue.IsDec(UserWeightKgPlain))
            {
               Can_Calculate = false;
            }
            else
            {
               UserWeightKgDouble = CoreValue.ParseDouble(UserWeightKgPlain);
               UserWeightInKGDouble = CoreValue.ParseDouble(UserWeightKgPlain);
            }
         }

         if (UserWeightPicker == "lb")
         {
            if (UserWeightLBPlain == "")
            {
               Can_Calculate = false;
            }
            else
            if (!CoreValue.IsDec(UserWeightLBPlain))
            {
               Can_Calculate = false;
            }
            else
            {
               UserWeightLBDouble = CoreValue.ParseDouble(UserWeightLBPlain);
               // Divides by 2.20462 lb per kg, so 154 lb becomes about 69.85 kg.
               UserWeightInKGDouble = (CoreValue.ParseDouble(UserWeightLBPlain) / 2.20462);
            }
         }
      }
   }
}

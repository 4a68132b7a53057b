/*
 * Computes a BMI from weight in kilograms and height in centimetres, then grades it against a band
 * table. The constructor runs the whole pipeline in a fixed order: choose the table, find the band
 * level, map the level to a state key, work out the weight gap to the normal band, and work out
 * the weight per BMI point. Every later step reads fields written by an earlier one, so the order
 * matters. Display outputs come from the level: the translated text, the chart image name and the
 * color. The static Get_BMI_Chart_Position turns a level into a percentage across the chart.
 */
using System;
using System.Collections.Generic;
using BMI_CAPP.ic_viewmodel;
using CoreB7;
using CoreB7.debug;
using Xamarin.Forms;

namespace BMI_CAPP.ic_class
{
   public class classBMI
   {
      /// <summary>
      /// Holds "m" or "w" when an age-specific table should apply; "d" is stored as "m", and any
      /// other value keeps the adult table.
      /// </summary>
      public string UserSex = "";

      public int UserAge;

      public double UserWeightRealInKG;

      public double UserHeightRealInM;

      public string UserWeightPicker = "";

      /// <summary>
      /// Rounded to one decimal, so band starts written with one decimal compare cleanly against
      /// it.
      /// </summary>
      public double BMI_Calculated;

      /// <summary>
      /// Ranges from -3 to 4, with 0 meaning the normal band; it only takes values from the table's
      /// states or its default of 0.
      /// </summary>
      public int BMI_Calculated_Level;

      /// <summary>
      /// Weight in kg, or in lb when UserWeightPicker is "lb", that matches one BMI unit at the
      /// user's height.
      /// </summary>
      public double Weight_Per_BMI_Point;

      /// <summary>
      /// Maps the keys U3 to O4 to their bands; Get_BMI_Table replaces it with a new dictionary
      /// instead of editing this one.
      /// </summary>
      public Dictionary<string, viewmodelBMI_Table> BMI_Calc_Table = new Dictionary<string, viewmodelBMI_Table>();

      /// <summary>
      /// Always one of the eight table keys, because the level can only hold a table state or 0.
      /// </summary>
      public string BMI_State = "";

      public string BMI_State_Text = "";

      /// <summary>
      /// Stays empty when the level is 0; otherwise it is a signed amount with a "kg" or "lb"
      /// suffix.
      /// </summary>
      public string BMI_State_Difference_Text = "";

      public string BMI_Image = "";

      public Xamarin.Forms.Color BMI_State_Color = Color.Black;

      /// <summary>
      /// Weight must already be in kg and height in cm; picker-specific input is converted
      /// elsewhere before this point.
      /// </summary>
      public classBMI(string UserSex_In, int UserAge_In, double UserWeightRealInKG_In, string UserWeightPicker_In, double UserHeightRealInCM_In)
      {
         // d works as m
         if (UserSex_In == "d")
         {
            UserSex_In = "m";
         }

         UserSex = UserSex_In;
         UserAge = UserAge_In;
         UserWeightRealInKG = UserWeightRealInKG_In;
         UserWeightPicker = UserWeightPicker_In;
         // Converts cm to metres, which the BMI formula needs.
         UserHeightRealInM = UserHeightRealInCM_In / 100;

         // Example: 70 kg at 1.75 m gives 70 / 3.0625 = 22.857, stored as 22.9. A height of 0
         // yields Infinity, or NaN if the weight is also 0; NaN matches no band, so the level
         // stays 0.
         BMI_Calculated = Math.Round(UserWeightRealInKG / (UserHeightRealInM * UserHeightRealInM), 1);

         // The table must exist before the lookup, and the level must exist before the state and
         // difference steps that read it.
         Get_BMI_Table();
         Get_BMI_In_Table();
         Get_BMI_State();
         Get_BMI_State_Difference();
         Get_Weight_Per_BMI_Point();
         // Forms a translation key such as "N_Text" from the state key set just above.
         BMI_State_Text = CoreB7.helper.Translator.Instance[BMI_State + "_Text"];

         // Negative levels contain a minus sign, so it is swapped for "_". For example, "w" at
         // level -2 gives "bmi_chart_w__2.jpg".
         BMI_Image = "bmi_chart_" + UserSex + "_" + BMI_Calculated_Level.ToString().Replace("-", "_") + ".jpg";

         // Underweight levels get one fixed color, overweight levels another, and the normal band
         // gets black.
         if (BMI_Calculated_Level < 0)
         {
            BMI_State_Color = Color.FromHex("#4AAFCD");
         }
         else if (BMI_Calculated_Level > 0)
         {
            BMI_State_Color = Color.FromHex("#E24D35");
         }
         else
         {
            BMI_State_Color = Color.Black;
         }

      }

      #region Calculate BMI Table

      /// <summary>
      /// Starts from the adult table and swaps in a generated one only for sex "m" or "w" at ages 5
      /// to 19 exactly. Every other age or sex keeps the adult bands. The adult table has small
      /// gaps and shared edges between bands, such as 16.9 to 17.0. These do no harm because the
      /// lookup uses only band starts.
      /// </summary>
      private void Get_BMI_Table()
      {
         Dictionary<string, viewmodelBMI_Table> BMI_Calc_Table_Temp = new Dictionary<string, viewmodelBMI_Table>
         {
            {"U3", new viewmodelBMI_Table(-3, 00.0,16.0)},
            {"U2", new viewmodelBMI_Table(-2, 16.0, 16.9)},
            {"U1", new viewmodelBMI_Table(-1, 17.0, 18.4)},
            {"N", new viewmodelBMI_Table(0, 18.5, 25.0)},
            {"O1", new viewmodelBMI_Table(1, 25.1, 29.9)},
            {"O2", new viewmodelBMI_Table(2, 30.0, 34.9)},
            {"O3", new viewmodelBMI_Table(3, 35.0, 39.9)},
            {"O4", new viewmodelBMI_Table(4, 40.0, 100.0)}
         };

         if (UserSex == "m")
         {
            if (UserAge == 5)
            {
               BMI_Calc_Table_Temp = Generate_BMI_Table(12.1, 13.0, 14.1, 15.3, 16.6, 18.3, 20.2);
            }
            if (UserAge == 6)
            {
               BMI_Calc_Table_Temp = Generate_BMI_Table(12.1, 13.0, 14.1, 15.3, 16.8, 18.5, 20.7);
            }
            if (UserAge == 7)
            {
               BMI_Calc_Table_Temp = Generate_BMI_Table(12.3, 13.1, 14.2, 15.5, 17.0, 19.0, 21.6);
            }
            if (UserAge == 8)
            {
               BMI_Calc_Table_Temp = Generate_BMI_Table(12.4, 13.3, 14.4, 15.7, 17.4, 19.7, 22.8);
            }
            if (UserAge == 9)
            {
               BMI_Calc_Table_Temp = Generate_BMI_Table(12.6, 13.5, 14.6, 16.0, 17.9, 20.5, 24.3);
            }
            if (UserAge == 10)
            {
               BMI_Calc_Table_Temp = Generate_BMI_Table(12.8, 13.7, 14.9, 16.4, 18.5, 21.4, 26.1);
            }
            if (UserAge == 11)
            {
               BMI_Calc_Table_Temp = Generate_BMI_Table(13.1, 14.1, 15.3, 16.9, 19.2, 22.5, 28.0);
            }
            if (UserAge == 12)
            {
               BMI_Calc_Table_Temp = Generate_BMI_Table(13.4, 14.5, 15.8, 17.5, 19.9, 23.6, 30.0);
            }
            if (UserAge == 13)
            {
               BMI_Calc_Table_Temp = Generate_BMI_Table(13.8, 14.9, 16.4, 18.2, 20.8, 24.8, 31.7);
            }
            if (UserAge == 14)
            {
               BMI_Calc_Table_Temp = Generate_BMI_Table(14.3, 15.5, 17.0, 19.0, 21.8, 25.9, 33.1);
            }
            if (UserAge == 15)
            {
               BMI_Calc_Table_Temp = Generate_BMI_Table(14.7, 16.0, 17.6, 19.8, 22.7, 27.0, 34.1);
            }
            if (UserAge == 16)
            {
               BMI_Calc_Table_Temp = Generate_BMI_Table(15.1, 16.5, 18.2, 20.5, 23.5, 27.9, 34.8);
            }
            if (UserAge == 17)
            {
               BMI_Calc_Table_Temp = Generate_BMI_Table(15.4, 16.9, 18.8, 21.1, 24.3, 28.6, 35.2);
            }
            if (UserAge == 18)
            {
               BMI_Calc_Table_Temp = Generate_BMI_Table(15.7, 17.3, 19.2, 21.7, 24.9, 29.2, 35.4);
            }
            if (UserAge == 19)
            {
               BMI_Calc_Table_Temp = Generate_BMI_Table(15.9, 17.6, 19.6, 22.2, 25.4, 29.7, 35.5);
            }
         }

         if (UserSex == "w")
         {
            if (UserAge == 5)
            {
               BMI_Calc_Table_Temp = Generate_BMI_Table(11.8, 12.7, 13.9, 15.2, 16.9, 18.9, 21.3);
            }
            if (UserAge == 6)
            {
               BMI_Calc_Table_Temp = Generate_BMI_Table(11.7, 12.7, 13.9, 15.3, 17.0, 19.2, 22.1);
            }
            if (UserAge == 7)
            {
               BMI_Calc_Table_Temp = Generate_BMI_Table(11.8, 12.7, 13.9, 15.4, 17.3, 19.8, 23.3);
            }
            if (UserAge == 8)
            {
               BMI_Calc_Table_Temp = Generate_BMI_Table(11.9, 12.9, 14.1, 15.7, 17.7, 20.6, 24.8);
            }
            if (UserAge == 9)
            {
               BMI_Calc_Table_Temp = Generate_BMI_Table(12.1, 13.1, 14.4, 16.1, 18.3, 21.5, 26.5);
            }
            if (UserAge == 10)
            {
               BMI_Calc_Table_Temp = Generate_BMI_Table(12.4, 13.5, 14.8, 16.6, 19.0, 22.6, 28.4);
            }
            if (UserAge == 11)
            {
               BMI_Calc_Table_Temp = Generate_BMI_Table(12.7, 13.9, 15.3, 17.2, 19.9, 23.7, 30.2);
            }
            if (UserAge == 12)
            {
               BMI_Calc_Table_Temp = Generate_BMI_Table(13.2, 14.4, 16.0, 18.0, 20.8, 25.0, 31.9);
            }
            if (UserAge == 13)
            {
               BMI_Calc_Table_Temp = Generate_BMI_Table(13.6, 14.9, 16.6, 18.8, 21.8, 26.2, 33.4);
            }
            if (UserAge == 14)
            {
               BMI_Calc_Table_Temp = Generate_BMI_Table(14.0, 15.4, 17.2, 19.6, 22.7, 27.3, 34.7);
            }
            if (UserAge == 15)
            {
               BMI_Calc_Table_Temp = Generate_BMI_Table(14.4, 15.9, 17.8, 20.2, 23.5, 28.2, 35.5);
            }
            if (UserAge == 16)
            {
               BMI_Calc_Table_Temp = Generate_BMI_Table(14.6, 16.2, 18.2, 20.7, 24.1, 28.9, 36.1);
            }
            if (UserAge == 17)
            {
               BMI_Calc_Table_Temp = Generate_BMI_Table(14.7, 16.4, 18.4, 21.0, 24.5, 29.3, 36.3);
            }
            if (UserAge == 18)
            {
               BMI_Calc_Table_Temp = Generate_BMI_Table(14.7, 16.4, 18.6, 21.3, 24.8, 29.5, 36.3);
            }
            if (UserAge == 19)
            {
               BMI_Calc_Table_Temp = Generate_BMI_Table(14.7, 16.5, 18.7, 21.4, 25.0, 29.7, 36.2);
            }

         }

         BMI_Calc_Table = BMI_Calc_Table_Temp;


      }



      /// <summary>
      /// Turns seven thresholds into eight bands. Each band starts at the previous threshold and
      /// ends 0.1 below the next. For example, boys aged 5 get U2 from 12.1 to 12.9 and N from 14.1
      /// to 15.2. The U3 band ends at its own threshold, and O4 runs up to 100.
      /// </summary>
      private Dictionary<string, viewmodelBMI_Table> Generate_BMI_Table(double U3, double U2, double U1, double N, double O1, double O2, double O3)
      {
         Dictionary<string, viewmodelBMI_Table> BMI_Calc_Table_Temp = new Dictionary<string, viewmodelBMI_Table>
         {
            {"U3", new viewmodelBMI_Table(-3, 00.0, U3)},
            {"U2", new viewmodelBMI_Table(-2, U3, U2-.1)},
            {"U1", new viewmodelBMI_Table(-1, U2, U1-.1)},
            {"N", new viewmodelBMI_Table(0, U1, N-.1)},
            {"O1", new viewmodelBMI_Table(1, N, O1-.1)},
            {"O2", new viewmodelBMI_Table(2, O1, O2-.1)},
            {"O3", new viewmodelBMI_Table(3, O2, O3-.1)},
            {"O4", new viewmodelBMI_Table(4, O3, 100.0)}
         };
         return BMI_Calc_Table_Temp;
      }

      /// <summary>
      /// Walks all bands and keeps the state of the last one whose start is at or below the BMI.
      /// With the bands enumerated in the order they were added, that is the highest band reached.
      /// Example on the adult table: 22.9 passes the starts 0, 16, 17 and 18.5 but not 25.1, so the
      /// level is 0. The level is not reset first, so a BMI that matches no band keeps whatever
      /// level was already there.
      /// </summary>
      public void Get_BMI_In_Table()
      {

         foreach (KeyValuePair<string, viewmodelBMI_Table> keyValue in BMI_Calc_Table)
         {
            if (BMI_Calculated >= keyValue.Value.BMIStart)
            {
               BMI_Calculated_Level = keyValue.Value.BMI_State;
            }
         }
      }

      /// <summary>
      /// Maps the level back to the key it has in the table; any value outside -3 to 4 leaves
      /// BMI_State unchanged.
      /// </summary>
      public void Get_BMI_State()
      {
         if (BMI_Calculated_Level == -3)
         {
            BMI_State = "U3";
         }
         else if (BMI_Calculated_Level == -2)
         {
            BMI_State = "U2";
         }
         else if (BMI_Calculated_Level == -1)
         {
            BMI_State = "U1";
         }
         else if (BMI_Calculated_Level == 0)
         {
            BMI_State = "N";
         }
         else if (BMI_Calculated_Level == 1)
         {
            BMI_State = "O1";
         }
         else if (BMI_Calculated_Level == 2)
         {
            BMI_State = "O2";
         }
         else if (BMI_Calculated_Level == 3)
         {
            BMI_State = "O3";
         }
         else if (BMI_Calculated_Level == 4)
         {
            BMI_State = "O4";
         }

      }

      /// <summary>
      /// Converts the normal band's BMI start and end into weights using BMI × height². It then
      /// reports how far the user lies above the upper weight or below the lower one. Example: 85
      /// kg at 1.75 m has a BMI of 27.8, which is level 1. The upper weight is 25.0 × 3.0625 =
      /// 76.5625, so the text is "+8.4kg".
      /// </summary>
      public void Get_BMI_State_Difference()
      {
         double Weight_To_Normal = UserWeightRealInKG;

         double w1 = 0;

         double w2 = 0;

         if (BMI_Calculated_Level != 0)
         {
            foreach (KeyValuePair<string, viewmodelBMI_Table> keyValue in BMI_Calc_Table)
            {
               if (keyValue.Value.BMI_State == 0)
               {
                  w1 = keyValue.Value.BMIStart * (UserHeightRealInM * UserHeightRealInM);
                  w2 = keyValue.Value.BMIEnd * (UserHeightRealInM * UserHeightRealInM);

               }
            }

            // Scales all three weights by 2.20462 lb per kg, so the difference comes out in the
            // unit the user picked.
            if (UserWeightPicker == "lb")
            {
               Weight_To_Normal = Weight_To_Normal * 2.20462;
               w1 = w1 * 2.20462;
               w2 = w2 * 2.20462;
            }

            if (BMI_Calculated_Level > 0)
            {
               // The "0.#" format shows at most one decimal, and the culture from CoreRun decides
               // the decimal separator.
               BMI_State_Difference_Text = "+" + (Weight_To_Normal - w2).ToString("0.#", CoreRun.System_Culture);
            }
            else
            {
               BMI_State_Difference_Text = "-" + (w1 - Weight_To_Normal).ToString("0.#", CoreRun.System_Culture);
            }

            if (UserWeightPicker == "lb")
            {
               BMI_State_Difference_Text = BMI_State_Difference_Text + "lb";
            }
            else
            {
               BMI_State_Difference_Text = BMI_State_Difference_Text + "kg";
            }
         }

         // Also runs for the normal band, in which case both weights are logged as 0.
         CoreLog.debug("classBMI Get_BMI_State_Difference normalkg from " + w1.ToString() + " to " + w2.ToString() + " BMI_Calculated_Level " + BMI_Calculated_Level.ToString(), false);

      }

      /// <summary>
      /// Height squared is the kg per BMI unit. For example, 1.75 m gives 3.06 kg, or 6.75 lb after
      /// conversion, each rounded to two decimals.
      /// </summary>
      public void Get_Weight_Per_BMI_Point()
      {
         Weight_Per_BMI_Point = UserHeightRealInM * UserHeightRealInM;
         if (UserWeightPicker == "lb")
         {
            Weight_Per_BMI_Point = Weight_Per_BMI_Point * 2.20462;
         }
         Weight_Per_BMI_Point = Math.Round(Weight_Per_BMI_Point, 2);

         CoreLog.debug("classBMI Get_Weight_Per_BMI_Point Weight_Per_BMI_Point " + Weight_Per_BMI_Point.ToString(), false);
      }
      #endregion

      /// <summary>
      /// Returns the percentage from the chart's left edge to the centre of the level's band. It
      /// starts from a fixed left offset, adds the full width of each band below the level, and
      /// adds half the level's own band, all against a total width of 12.5. Example for level 0:
      /// 1.125 + 0.931 + 0.903 + 0.903 + 2.944 / 2 = 5.334, and 5.334 / 12.5 gives 43. A level
      /// below -3 returns only the offset, which is 9.
      /// </summary>
      public static double Get_BMI_Chart_Position(double BMI_Calculated_Level)
      {
            double OverAllWidthPX = 12.5;

            double TargetWidthPX = 0;
            double BandWidth = 0;

            TargetWidthPX = TargetWidthPX + 1.125;

            if (BMI_Calculated_Level >= -3)
            {
               BandWidth = .931;
               TargetWidthPX = TargetWidthPX + BandWidth;
               if (BMI_Calculated_Level == -3)
               {
                  TargetWidthPX = TargetWidthPX - (BandWidth / 2);
               }
            }

            if (BMI_Calculated_Level >= -2)
            {
               BandWidth = .903;
               TargetWidthPX = TargetWidthPX + BandWidth;
               if (BMI_Calculated_Level == -2)
               {
                  TargetWidthPX = TargetWidthPX - BandWidth / 2;
               }
            }

            if (BMI_Calculated_Level >= -1)
            {
               BandWidth = .903;
               TargetWidthPX = TargetWidthPX + BandWidth;
               if (BMI_Calculated_Level == -1)
               {
                  TargetWidthPX = TargetWidthPX - BandWidth / 2;
               }
            }

            if (BMI_Calculated_Level >= 0)
            {
               BandWidth = 2.944;
               TargetWidthPX = TargetWidthPX + BandWidth;
               if (BMI_Calculated_Level == 0)
               {
                  TargetWidthPX = TargetWidthPX - BandWidth / 2;
               }
            }

            if (BMI_Calculated_Level >= 1)
            {
               BandWidth = 1.111;
               TargetWidthPX = TargetWidthPX + BandWidth;
               if (BMI_Calculated_Level == 1)
               {
                  TargetWidthPX = TargetWidthPX - BandWidth / 2;
               }
            }

            if (BMI_Calculated_Level >= 2)
            {
               BandWidth = 1.097;
               TargetWidthPX = TargetWidthPX + BandWidth;
               if (BMI_Calculated_Level == 2)
               {
                  TargetWidthPX = TargetWidthPX - BandWidth / 2;
               }
            }

            if (BMI_Calculated_Level >= 3)
            {
               BandWidth = 1.111;
               TargetWidthPX = TargetWidthPX + BandWidth;
               if (BMI_Calculated_Level == 3)
               {
                  TargetWidthPX = TargetWidthPX - BandWidth / 2;
               }
            }

            if (BMI_Calculated_Level >= 4)
            {
               BandWidth = 1.181;
               TargetWidthPX = TargetWidthPX + BandWidth;
               if (BMI_Calculated_Level == 4)
               {
                  TargetWidthPX = TargetWidthPX - BandWidth / 2;
               }
            }

            // Divides by the full width and scales to a whole percent; the band widths plus the
            // offset total 11.306, leaving room to the right.
            return Math.Round(TargetWidthPX / OverAllWidthPX * 100, 0);
      }
   }

}

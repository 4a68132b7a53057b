/*
 * Holds one row of a BMI range table: a state number with its lower and upper bounds, plus display
 * helpers. A start of 0 marks the open lowest range and an end of 100 the open highest range,
 * which changes the range text and the two visibility flags.
 */
using CoreB7;
using CoreB7.debug;

namespace BMI_CAPP.ic_viewmodel
{
    public class viewmodelBMI_Table
    {
        //properties
        public int BMI_State { get; set; }
        public double BMIStart { get; set; }
        public bool BMIStartShow2
        {
            get
            {
                if (BMIStart == 0)
                {
                    return true;
                }
                return false;
            }
        }
        public bool BMIStartShow1
        {
            get
            {
                if (BMIStart > 0)
                {
                    return true;
                }
                return false;
            }
        }
        public double BMIEnd { get; set; }
        public string BMIStartEndText
        {
            get
            {
                // Example: start 0 and end 18.5 give < 18.5; start 30 and end 100 give > 30; start
                // 18.5 and end 25 give 18.5 - 25. A start of 0 is checked first, so it wins over
                // an end of 100.
                if (BMIStart == 0)
                {
                    return $"< {BMIEnd.ToString("0.#", CoreRun.System_Culture)}";
                }
                else if (BMIEnd == 100)
                {
                    return $"> {BMIStart.ToString("0.#", CoreRun.System_Culture)}";
                }
                else
                {
                    return $"{BMIStart.ToString("0.#", CoreRun.System_Culture)} - {BMIEnd.ToString("0.#", CoreRun.System_Culture)}";
                }
            }
        }
        public viewmodelBMI_Table(int BMI_State_In, double BMIStart_In, double BMIEnd_In)
        {
            CoreLog.debug("viewmodelBMITable add " + BMI_State_In.ToString());
            BMI_State = BMI_State_In;
            BMIStart = BMIStart_In;
            BMIEnd = BMIEnd_In;
        }
    } // Class End
} // Namespace End

/*
 * Copies one stored history row into a history viewmodel. The server sync fields, the hash, the
 * owning Person_ID and the last sync time are not passed on.
 */
using BMI_CAPP.ic_db;
using BMI_CAPP.ic_viewmodel;

namespace BMI_CAPP.ic_class
{
    public class classBMI_History
    {
        /// <summary>
        /// The arguments are positional, so their order must match the parameter order of the
        /// viewmodelBMI_History constructor.
        /// </summary>
        public static viewmodelBMI_History Table_To_Viewmodel(table_bmi_history Table_BMI_History_Data)
        {
            return new viewmodelBMI_History(
              Table_BMI_History_Data.BMI_History_ID, Table_BMI_History_Data.BMI_History_UserSex, Table_BMI_History_Data.BMI_History_UserAge,
              Table_BMI_History_Data.BMI_History_UserBMI, Table_BMI_History_Data.BMI_History_UserHeightCM, Table_BMI_History_Data.BMI_History_UserHeightFT,
              Table_BMI_History_Data.BMI_History_UserHeightIN, Table_BMI_History_Data.BMI_History_UserHeightPicker, Table_BMI_History_Data.BMI_History_UserHeightInCM,
              Table_BMI_History_Data.BMI_History_UserWeightKg, Table_BMI_History_Data.BMI_History_UserWeightLB, Table_BMI_History_Data.BMI_History_UserWeightPicker,
              Table_BMI_History_Data.BMI_History_UserWeightInKG, Table_BMI_History_Data.BMI_History_BMI_State, Table_BMI_History_Data.BMI_History_Insert_DateTime
            );
        }
    }
}

namespace CoreB7.manager
{
    /// <summary>
    /// Shows at most one promo layer that is due when a page appears.
    /// </summary>
    public class CoreLayer_Manager
    {
        public bool Layer_Rating_Show { get; set; }
        public bool Layer_User_Reg_Show { get; set; }
        public bool Layer_Facebook_Show { get; set; }
        public bool Layer_App_Recommendations_Show { get; set; }
        public bool Layer_No_Ads_Show { get; set; }
        public bool Layer_Interstitial_Show { get; set; }

        public void Init()
        {
        }
    }
}

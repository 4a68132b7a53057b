using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BMI_CAPP.ic_viewmodel;
using CoreB7;
using CoreB7.debug;
using CoreB7.interfaces;
using CoreB7.helper;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BMI_CAPP.ic_page
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class pageBMI_Calculator : ContentPage
    {
        internal static List<viewmodelBMI_Table> BMI_Table_List_Prepare { get; set; } = new List<viewmodelBMI_Table>();

        string UserSexGlobal = "m";

        public pageBMI_Calculator()
        {
            try
            {
                CoreLog.debug("pageBMI_Calculator onCreate start", false);
                InitializeComponent();

                //########## Page Include ###########
                Page_Include_Frame.IsVisible = true;
                // Only the form page's Content is hosted here, inside this page's scroll area. The
                // form page object itself is not kept.
                Page_Include_Frame.Content = new pageBMI_Calculator_Form().Content;

                //########## If Use The CoreB7 * Must Have This *********
                pageMain.Grid_Layout = Main_Grid;
                // Both layouts are handed to pageMain before the ads and toolbar checks below run.
                pageMain.Banner_Layout = AdBannerLayout;

                //########## Control Hide Or Show Ads Banner ##########
                if (CrossCoreAds.HideAds())
                {
                    //Hide All Ads
                    DependencyService.Get<IPage_Manager>().Hide_All_Ads(false);
                }

                //########## Control Hide Or Show Toolbar And Menu ##########
                if (CrossCoreAds.HideToolbarAndMenu())
                {
                    //Simple เรียกชั้น Page ที่อยู่หน้าสุดที่แสดงผล
                    pageMain.thisMain.ToolbarItems.Clear();
                }

                //########## Control Ads Banner Is Ready ##########
                if (!CrossCoreAds.HideAds())
                {
                    //########## ค่อยๆโหลด Banner Ads ลงไปทีหลัง ###############
                    Device.BeginInvokeOnMainThread(() => 
                    {
                        // Views are created and added on the UI thread only; this runs there once
                        // the page is built, so the catch below does not see exceptions thrown
                        // here. The banner's 75 height matches the fixed bottom grid row.
                        CoreB7.debug.CorePerformance.Track("pageBMI_Calculator Ads Banner Background", true);
                        //สร้าง Ads Banner
                        var s = new AdsBanner()
                        {
                            VerticalOptions = LayoutOptions.StartAndExpand,
                            HeightRequest = 75,
                            BackgroundColor = (Color)Application.Current.Resources["AppBackground"]
                        };

                        //*** Add ***
                        AdBannerLayout.Children.Add(s);
                        // This closes the timing that the true call opened. Keep the two labels
                        // identical.
                        CoreB7.debug.CorePerformance.Track("pageBMI_Calculator Ads Banner Background", false);
                    });

                }
            }
            catch (Exception exception)
            {
                // Any failure while building the page is reported instead of thrown, so the page
                // may open partly built.
                CoreExceptionHandler.SentryException(exception, true);
            }
        }
    }
}

/*
 * Builds the Xamarin.Forms application by running its startup steps in sequence: it loads the
 * XAML, registers icon fonts, runs migrations, initializes the database, checks the flyout page,
 * starts notifications and then starts the main page; OnResume later re-checks user sync.
 */
using System;
using CoreB7;
using CoreB7.debug;
using CoreB7.helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BMI_CAPP
{
	public partial class App : Application
	{

        public App()
        {
            // Each Track call with a name is closed by a later call with the same name and false.
            CorePerformance.Track("App");

            try
            {
                CorePerformance.Track("App InitializeComponent");
                InitializeComponent();
                CorePerformance.Track("App InitializeComponent", false);

                CorePerformance.Track("App onCreate Iconize");
                Plugin.Iconize.Iconize.With(new Plugin.Iconize.Fonts.FontAwesomeRegularModule())
                    .With(new Plugin.Iconize.Fonts.FontAwesomeSolidModule())
                    .With(new Plugin.Iconize.Fonts.FontAwesomeBrandsModule())
                    .With(new Plugin.Iconize.Fonts.MaterialDesignIconsModule());
                CorePerformance.Track("App onCreate Iconize", false);

                CoreRunMigration.Initialize();

                CorePerformance.Track("App onCreate CoreDB");
                CoreDB.Initialize();
                CorePerformance.Track("App onCreate CoreDB", false);
                
                DependencyService.Get<CoreB7.interfaces.IPage_Manager>().Check_Flyout_Default_Page();
                CoreNotification_Center.Init();
                CoreMaster.MainPageStarted();
            }
            catch (Exception e)
            {
                // An exception skips every remaining setup step, but it is only reported, so
                // construction still completes and the closing Track still runs.
                CoreExceptionHandler.SentryException(e);
            }

            CorePerformance.Track("App", false);
        }

        protected override void OnResume()
        {
            CoreLog.debug("App OnResume", false);
            base.OnResume();

            // The sync check runs after base.OnResume on every resume.
            CoreUserSync.Check_Sync_Init();
        }
    }
}

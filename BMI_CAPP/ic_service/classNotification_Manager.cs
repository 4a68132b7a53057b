/*
 * Registers a notification manager with the dependency service whose two hooks only write a debug
 * log line, one naming the requested type; the interval argument is never read.
 */
using CoreB7;
using CoreB7.debug;
using CoreB7.interfaces;

[assembly: Xamarin.Forms.Dependency(typeof(BMI_CAPP.ic_service.classNotification_Manager))]
namespace BMI_CAPP.ic_service
{
    class classNotification_Manager : CoreB7.interfaces.INotification_Manager
    {
        public void Check_All_Notification()
        {
            CoreLog.debug("classNotification_Manager Check_All_Notification start");
        }

        public void Create_Type_Notification(string Notification_Type_In, viewmodelCoreNotification_Interval CoreNotification_Interval_In)
        {
            CoreLog.debug($"classNotification_Manager Create_Type_Notification {Notification_Type_In} start");
        }
    } // Class End
} // Namespace End

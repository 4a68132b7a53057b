// The start example: does what Android does when the user opens the app (application, then the launcher activity), then prints what the first screen holds.
// The data folder (database, preferences) is the Xamarin.Essentials stand-in's FileSystem.AppDataDirectory: set BMI_DATA_DIR to choose it.
using System;
using System.Linq;
using System.Reflection;
using Android.Runtime;
using CoreB7;
using Xamarin.Forms;

static class Program
{
    static void Main()
    {
        var application = new BMI_CAPP.Droid.MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
        application.OnCreate();
        // The launcher opens the activity marked MainLauncher.
        var activity = (Android.App.Activity)Activator.CreateInstance(typeof(BMI_CAPP.Droid.MainApplication).Assembly.GetTypes()
            .Single(type => type.GetCustomAttribute<Android.App.ActivityAttribute>()?.MainLauncher == true));
        activity.PerformCreate(null);

        // indexDefault: the side menu beside a navigation page whose current page is the home page.
        var frame = Application.Current?.MainPage as FlyoutPage;
        var page = (frame?.Detail as NavigationPage)?.CurrentPage ?? frame?.Detail ?? Application.Current?.MainPage;
        if (page == null)
        {
            Console.WriteLine("No page is shown.");
            return;
        }

        Console.WriteLine("Page: " + page.GetType().Name + ", title \"" + page.Title + "\"");
        Console.WriteLine("Menu \"" + frame?.Flyout.Title + "\":");
        foreach (var section in CoreViewmodel.CoreMenu_Instance.MenuList)
        {
            Console.WriteLine("  ----");
            foreach (var item in section) Console.WriteLine("    [" + item.Icon + "] " + item.Title + " (" + item.Id + ")");
        }
        Console.WriteLine("Visible frames:");
        foreach (var field in page.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            if (field.GetValue(page) is Frame shown && IsVisible(shown)) Console.WriteLine("  " + field.Name);
        }
    }

    /// <summary>Shown only if it and every parent up to the page are visible.</summary>
    static bool IsVisible(Element element)
    {
        for (; element != null && !(element is Page); element = element.Parent)
            if (element is VisualElement visual && !visual.IsVisible) return false;
        return true;
    }
}

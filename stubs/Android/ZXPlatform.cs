// Stand-in for the core library's scanner platform part (Android): this app has no scanner, so results are only logged.
namespace CoreB7.ZXPlatform.Droid
{
    public static class Droid
    {
        public static void OnActivityResult(int requestCode, Android.App.Result resultCode, Android.Content.Intent intent)
        {
            System.Diagnostics.Debug.WriteLine($"ZXPlatform OnActivityResult {requestCode} {resultCode}");
        }
    }
}

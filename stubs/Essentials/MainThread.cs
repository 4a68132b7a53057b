// Stand-in for Xamarin.Essentials.MainThread: the caller's thread is the main thread, so work runs at once.
using System;

namespace Xamarin.Essentials
{
    public static class MainThread
    {

        public static void BeginInvokeOnMainThread(Action action)
        {
            action?.Invoke();
        }
    }
}

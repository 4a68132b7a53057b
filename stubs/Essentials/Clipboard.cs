// Stand-in for Xamarin.Essentials.Clipboard: the device clipboard, kept in memory.
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Clipboard
    {
        static readonly object gate = new object();
        /// <summary>
        /// Per process, unlike the device-wide clipboard.
        /// </summary>
        static string text;

        public static Task SetTextAsync(string value)
        {
            lock (gate) text = value;
            return Task.CompletedTask;
        }

        public static Task<string> GetTextAsync()
        {
            lock (gate) return Task.FromResult(text);
        }
    }
}

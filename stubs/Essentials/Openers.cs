// Stand-in for Xamarin.Essentials Launcher, Browser, Email and Share: each records what the app asked the device to open.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Launcher
    {
        static readonly List<string> opened = new List<string>();

        /// <summary>URIs handed to the device, in order.</summary>
        public static IReadOnlyList<string> Opened { get { lock (opened) return opened.ToArray(); } }

        public static Task OpenAsync(string uri) => OpenAsync(new Uri(uri));

        public static Task OpenAsync(Uri uri)
        {
            if (uri == null) throw new ArgumentNullException(nameof(uri));
            lock (opened) opened.Add(uri.OriginalString);
            return Task.CompletedTask;
        }

        public static void Clear() { lock (opened) opened.Clear(); }
    }

    public enum BrowserLaunchMode { SystemPreferred, External }

    public static class Browser
    {
        static readonly List<string> opened = new List<string>();

        /// <summary>URIs opened in the browser, in order.</summary>
        public static IReadOnlyList<string> Opened { get { lock (opened) return opened.ToArray(); } }

        public static Task OpenAsync(string uri, BrowserLaunchMode launchMode = BrowserLaunchMode.SystemPreferred) =>
            OpenAsync(new Uri(uri), launchMode);

        /// <summary>
        /// launchMode is ignored here and both modes are only recorded, whereas Xamarin.Essentials
        /// opens an in-app browser for SystemPreferred and the external browser app for External.
        /// </summary>
        public static Task OpenAsync(Uri uri, BrowserLaunchMode launchMode = BrowserLaunchMode.SystemPreferred)
        {
            if (uri == null) throw new ArgumentNullException(nameof(uri));
            lock (opened) opened.Add(uri.OriginalString);
            return Task.CompletedTask;
        }

        public static void Clear() { lock (opened) opened.Clear(); }
    }

    public class EmailMessage
    {
        public string Subject { get; set; }
        public string Body { get; set; }
        public List<string> To { get; set; } = new List<string>();
    }

    public static class Email
    {
        static readonly List<EmailMessage> composed = new List<EmailMessage>();

        /// <summary>Mails opened in the mail app, in order.</summary>
        public static IReadOnlyList<EmailMessage> Composed { get { lock (composed) return composed.ToArray(); } }

        public static Task ComposeAsync(EmailMessage message)
        {
            if (message == null) throw new ArgumentNullException(nameof(message));
            // The message object is kept as given, so later changes to it show in Composed;
            // Xamarin.Essentials instead opens the device's mail composer with it.
            lock (composed) composed.Add(message);
            return Task.CompletedTask;
        }

        public static void Clear() { lock (composed) composed.Clear(); }
    }

    public class ShareTextRequest
    {
        public string Text { get; set; }
        public string Title { get; set; }
        public string Uri { get; set; }
    }

    public static class Share
    {
        static readonly List<ShareTextRequest> requests = new List<ShareTextRequest>();

        /// <summary>Share sheets opened, in order.</summary>
        public static IReadOnlyList<ShareTextRequest> Requests { get { lock (requests) return requests.ToArray(); } }

        public static Task RequestAsync(ShareTextRequest request)
        {
            if (request == null) throw new ArgumentNullException(nameof(request));
            lock (requests) requests.Add(request);
            return Task.CompletedTask;
        }

        public static void Clear() { lock (requests) requests.Clear(); }
    }
}

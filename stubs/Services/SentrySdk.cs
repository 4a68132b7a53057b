// Stand-in for the Sentry error-reporting SDK: captured exceptions are kept in a list (the app's handler writes them to standard error).
using System;
using System.Collections.Generic;

namespace Services.Sentry
{
    public static class SentrySdk
    {
        static readonly object gate = new object();
        static readonly List<Exception> captured = new List<Exception>();

        public static string Dsn { get; private set; }
        public static bool IsEnabled => Dsn != null;

        /// <summary>Captured exceptions, in order.</summary>
        public static IReadOnlyList<Exception> Captured { get { lock (gate) return captured.ToArray(); } }

        public static void Init(string dsn)
        {
            Dsn = dsn ?? string.Empty;
        }

        public static void CaptureException(Exception exception)
        {
            if (exception == null) return;
            lock (gate) captured.Add(exception);
        }

        /// <summary>For tests: forget captured exceptions.</summary>
        public static void Clear()
        {
            lock (gate) captured.Clear();
        }
    }
}

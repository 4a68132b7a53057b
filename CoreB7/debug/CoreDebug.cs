using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using CoreB7.config;

namespace CoreB7.debug
{
    /// <summary>
    /// Debug log. Lines go to the debugger, and to standard output when CORE_LOG is set.
    /// </summary>
    public static class CoreLog
    {
        static readonly bool Log_To_Console = !String.IsNullOrEmpty(Environment.GetEnvironmentVariable("CORE_LOG"));

        public static void debug(string Message, bool Important = true)
        {
            Debug.WriteLine(Message);
            if (Log_To_Console)
            {
                Console.WriteLine(Message);
            }
        }
    }

    /// <summary>
    /// Measures named steps: Track(name, true) starts, Track(name, false) ends and logs the time.
    /// </summary>
    public static class CorePerformance
    {
        static readonly Dictionary<string, Stopwatch> Running = new Dictionary<string, Stopwatch>();
        public static readonly Dictionary<string, long> Measured = new Dictionary<string, long>();

        public static void Track(string Name, bool Start = true)
        {
            lock (Running)
            {
                if (Start)
                {
                    Running[Name] = Stopwatch.StartNew();
                }
                else if (Running.TryGetValue(Name, out Stopwatch Watch))
                {
                    Running.Remove(Name);
                    Measured[Name] = Watch.ElapsedMilliseconds;
                    CoreLog.debug($"CorePerformance {Name} {Watch.ElapsedMilliseconds} ms", false);
                }
            }
        }

        public static void Performance_Complete()
        {
            lock (Running)
            {
                foreach (KeyValuePair<string, long> Entry in Measured)
                {
                    CoreLog.debug($"CorePerformance complete {Entry.Key} {Entry.Value} ms", false);
                }
            }
        }
    }

    /// <summary>
    /// Reports exceptions: each one is written to standard error and, while the user allows
    /// diagnostic data (Diagnostic_Data_Send), handed to the error service.
    /// </summary>
    public static class CoreExceptionHandler
    {
        public static void SentryException(Exception Exception_In, bool Show_Message = false)
        {
            Console.Error.WriteLine("CoreExceptionHandler " + Exception_In);
            if (CoreRun.Get<bool>("Diagnostic_Data_Send"))
            {
                Services.Sentry.SentrySdk.CaptureException(Exception_In);
            }
        }

        public static void CurrentDomainOnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            if (e.ExceptionObject is Exception Exception_In)
            {
                SentryException(Exception_In);
            }
        }

        public static void TaskSchedulerOnUnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            SentryException(e.Exception);
            e.SetObserved();
        }
    }
}

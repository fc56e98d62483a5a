using System;
using System.Diagnostics;
using System.Text;

namespace TelriTor.Common.UI
{
    /// <summary>
    /// Records an exception with the objects that were in play when it happened (the control,
    /// arguments and locals) on the trace listeners. It does not throw or show anything: callers
    /// rethrow after reporting.
    /// </summary>
    public static class ErrorReporter
    {
        public static void Err(Exception ex, params object[] context)
        {
            Trace.WriteLine(Describe(ex, context));
        }

        public static void Error(Exception ex, params object[] context)
        {
            Err(ex, context);
        }

        /// <summary>
        /// The report text: the exception, then one line per context value ("null" for null).
        /// </summary>
        private static string Describe(Exception ex, object[] context)
        {
            var sb = new StringBuilder();
            sb.AppendLine("ERROR: " + (ex == null ? "(no exception)" : ex.ToString()));
            if (context != null)
            {
                for (int i = 0; i < context.Length; i++)
                {
                    object c = context[i];
                    string text;
                    try
                    {
                        text = c == null ? "null" : c.GetType().FullName + ": " + c;
                    }
                    catch (Exception)
                    {
                        text = c.GetType().FullName;
                    }
                    sb.AppendLine("  [" + i + "] " + text);
                }
            }
            return sb.ToString();
        }
    }
}

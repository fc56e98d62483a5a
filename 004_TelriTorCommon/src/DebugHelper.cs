/*
 * Builds a text listing of the current call stack, giving the file, method, line and column of
 * each frame. Attach and WriteLine have empty bodies and do nothing.
 */
using System;
using System.Diagnostics;
using System.Text;

namespace TelriTor.Common
{
    public static class DebugHelper
    {
        public static string GetStackTrace()
        {
            var tracerSb=new StringBuilder();
            // Passing true asks for file information. Frames without symbols give a null file name
            // and zero line and column.
            var trace = new StackTrace(true);
            // Any exception while reading frames is swallowed, and the text gathered so far is
            // returned.
            try
            {
                StackFrame[] wtf = trace.GetFrames();
                if (wtf != null)
                    foreach (var stackFrame in wtf)
                    {
                        var mi = stackFrame.GetMethod();

                        // Frames are appended with no separator between them.
                        tracerSb.AppendFormat("File Name: {0} Method Name: {1} Line_No: {2} Col_No: {3}", stackFrame.GetFileName(), mi.DeclaringType + "." + mi, stackFrame.GetFileLineNumber(), stackFrame.GetFileColumnNumber()  );
                    }
            }
            catch (Exception)
            {
            }
            

            return tracerSb.ToString();
        }

        public static void Attach()
        {
        }

        public static void WriteLine(string s)
        { }
     }
}

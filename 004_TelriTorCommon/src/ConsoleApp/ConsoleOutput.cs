/*
 * Captures console output. Construction redirects Console.Out to a StringWriter, GetOuput returns
 * everything written since then, and Dispose puts the previous writer back, so a using block keeps
 * the redirection scoped.
 */
using System;
using System.IO;
using TelriTor.Common.Util;

namespace TelriTor.Common.ConsoleApp
{
    public class ConsoleOutput : IDisposable
    {
        StringWriter stdOutputStream;
        TextWriter oldStdOut;
        public ConsoleOutput()
        {
            stdOutputStream = new StringWriter();
            oldStdOut = Console.Out;
            Console.SetOut(stdOutputStream);
        }

        public string GetOuput()
        {
            return stdOutputStream.ToString();
        }

        public void Dispose()
        {
            Console.SetOut(oldStdOut);
            stdOutputStream.Dispose();
        }
    }
}

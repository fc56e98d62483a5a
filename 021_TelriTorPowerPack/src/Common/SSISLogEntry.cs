/*
 * Holds one log message with its type, source and time of creation.
 */
using System;
using TelriTor.Common.Cloud;
using Microsoft.SqlServer.Dts.Runtime;

namespace TelriTor.PowerPack.Common
{
    public class SSISLogEntry
    {
        public readonly MessageType LogType;
        public readonly DateTime LogTime;

        public string Source;
        public string Message;

        private DtsObject _dtsObject;
        private string _executionKey;

        public SSISLogEntry(MessageType typ, string src, string msg)
        {
            LogType=typ;
            Source = src;
            Message=msg;
            // LogTime is taken in UTC when the entry is made and, like LogType, is readonly;
            // Source and Message stay writable.
            LogTime=DateTime.UtcNow;
        }


        public override string ToString()
        {
            // LogTime is formatted in the current culture's default form, with no UTC marker.
            return string.Format("{0} {1} : {2}", LogTime, LogType, Message);
        }
    }
}

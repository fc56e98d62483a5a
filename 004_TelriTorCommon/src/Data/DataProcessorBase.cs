using System;

namespace TelriTor.Common.Data
{
    /// <summary>
    /// The callbacks a data processor hands its rows to: add a row (false stops reading), report
    /// an error, set a buffer value, and the row limit (0 = no limit).
    /// </summary>
    public class DataProcessorArg
    {
        public Func<bool> AddRowhandler { get; set; }
        public Action<Exception, bool> ExHandler { get; set; }
        public long MaxRows { get; set; }
        public Action<object, IColumnInfo, string, string> SetBufferValueEx { get; set; }
    }

    /// <summary>
    /// Base of the processors that read a source and hand each row on through the callbacks.
    /// </summary>
    public class DataProcessorBase
    {
        protected DataProcessorBase(DataProcessorArg arg)
            : this(arg.AddRowhandler, arg.ExHandler, arg.MaxRows, arg.SetBufferValueEx)
        {
        }

        protected DataProcessorBase(Func<bool> addRowhandler, Action<Exception, bool> exHandler, long maxRows, Action<object, IColumnInfo, string, string> setBufferValueEx)
        {
            AddRowhandler = addRowhandler;
            ExHandler = exHandler;
            MaxRows = maxRows;
            SetBufferValueEx = setBufferValueEx;
        }

        protected Func<bool> AddRowhandler { get; private set; }
        protected Action<Exception, bool> ExHandler { get; private set; }
        protected long MaxRows { get; private set; }
        protected Action<object, IColumnInfo, string, string> SetBufferValueEx { get; private set; }
    }
}

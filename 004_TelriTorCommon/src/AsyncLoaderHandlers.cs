using System;

namespace TelriTor.Common
{
    /// <summary>
    /// The work of an AsyncLoader: gets a progress reporter (percent), a cancellation poll and the
    /// argument; its return value goes to the completion handler.
    /// </summary>
    public delegate object LoaderPerformTaskHandler(Action<double> reportProgress, Func<bool> isCancelled, object arg);

    /// <summary>
    /// Called when an AsyncLoader ends, with either its result or its error.
    /// </summary>
    public delegate void LoaderTaskCompletionHandler(object result, Exception error);

    /// <summary>
    /// The argument that a one-argument loader action gets: Record is the loader's input.
    /// </summary>
    public class WaitingArgument
    {
        public object Record;
    }
}

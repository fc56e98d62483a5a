using System;
using System.Collections.Generic;

namespace TelriTor.Common
{
    /// <summary>
    /// Runs one item of a multi-threaded action (FileHelper.PerformMultiThreadedAction).
    /// </summary>
    public delegate object AsyncProcessItemHandler(object item, Dictionary<string, object> propBag);

    /// <summary>
    /// Counts of a multi-threaded action, for its summary.
    /// </summary>
    public class ProcessCounters
    {
        public DateTime startTime;
        public DateTime endTime;
        public int maxParallelThreads;
        public int cntItemsToProcess;
        public int cntQueueCount;
        public int cntProcessed;
        public int cntSuccess;
        public int cntFailed;
        public int cntCancelled;
        public int cntSkipped;
        public long cntSizeBytes;
        public List<Exception> exList = new List<Exception>();

        public TimeSpan ElapsedTime
        {
            get { return endTime - startTime; }
        }

        public string ElapsedTimeString
        {
            get { return CommonUtil.FormatTimeSpan(ElapsedTime); }
        }

        /// <summary>
        /// Items done per second.
        /// </summary>
        public double GetSpeed()
        {
            double secs = ElapsedTime.TotalSeconds;
            if (secs <= 0) return 0;
            return Math.Round((cntSuccess + cntFailed) / secs, 2);
        }
    }
}

using System;

namespace TelriTor.Common.Connectivity
{
    /// <summary>
    /// Base of the cloud storage and NoSQL connections: credentials and the transfer settings
    /// that the cloud helpers read.
    /// </summary>
    public class CloudConnectionBase : ConnectionPropBag
    {
        public CloudConnectionBase(Func<bool, string> funcPropsToToConnString, Action<string> funcConnStringToProps)
            : base(funcPropsToToConnString, funcConnStringToProps)
        {
        }

        public string UserName { get; set; }
        public string Password { get; set; }

        /// <summary>
        /// Request timeout.
        /// </summary>
        public int Timeout { get; set; }

        public int RetryInterval { get; set; }

        /// <summary>
        /// Threads used for parallel transfers and inserts.
        /// </summary>
        public int MaxParallelThreads { get; set; }

        /// <summary>
        /// Progress is reported after each this many KB.
        /// </summary>
        public int ProgressUpdateIntervalKB { get; set; }

        /// <summary>
        /// Use the local storage emulator instead of a cloud account.
        /// </summary>
        public bool UseDevelopmentStorage { get; set; }
    }
}

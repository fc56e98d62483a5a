namespace TelriTor.Common
{
    /// <summary>
    /// Receives the messages of a job: console, file, task or component loggers.
    /// </summary>
    public interface ILogger
    {
        /// <summary>
        /// How much is logged; callers compare it before writing detailed messages.
        /// </summary>
        LogDetailLevel LogLevel { get; }

        void FireInfo(string msg);

        /// <summary>
        /// A message with forDetailed set is only for detailed logging.
        /// </summary>
        void FireInfo(string msg, bool forDetailed);

        void FireWarning(string msg);

        void FireError(string msg);
    }
}

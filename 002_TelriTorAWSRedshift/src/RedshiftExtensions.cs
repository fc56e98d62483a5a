// Connection helpers of the Redshift transfer, written from RedshiftTransferManager's calls.
using System.Data;
using TelriTor.Common;

namespace TelriTor.AWS.Redshift
{
    public static class RedshiftExtensions
    {
        /// <summary>
        /// Opens the connection unless it is open; forceReopen closes it first, which is how a
        /// broken connection is retried.
        /// </summary>
        public static void EnsureConnectionIsOpen(this IDbConnection conn, bool forceReopen, ILogger logger = null)
        {
            if (forceReopen || conn.State == ConnectionState.Broken)
            {
                if (logger != null && logger.LogLevel >= ZappyLogLevel.LOG_TRACE)
                    logger.FireInfo(">>>> Closing connection to reopen it.");
                conn.Close();
            }

            if (conn.State != ConnectionState.Open)
            {
                if (logger != null && logger.LogLevel >= ZappyLogLevel.LOG_TRACE)
                    logger.FireInfo(">>>> Opening connection.");
                conn.Open();
            }
        }
    }
}

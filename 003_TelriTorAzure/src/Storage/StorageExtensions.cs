/*
 * Adds a table-creation extension that retries CreateIfNotExists every five seconds while the
 * service reports the table is still being deleted, and gives up after a timeout.
 */
using System;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Table;
using Microsoft.WindowsAzure.Storage.Table.Protocol;
using System.Threading;

namespace TelriTor.Azure.Storage
{
    public static class StorageExtensions
    {
        public static bool SafeCreateIfNotExists(this CloudTable table, TableRequestOptions requestOptions = null, OperationContext operationContext = null, int timeoutSec = 1200)
        {
            DateTime startTime = DateTime.Now;
            bool isCrated = false;
            // The do-while makes at least one attempt even when timeoutSec is 0.
            do
            {
                try
                {
                    isCrated = table.CreateIfNotExists(requestOptions, operationContext);
                    return isCrated;
                }
                catch (StorageException ex)
                {
                    // Only a 409 conflict with the table-being-deleted code is retried; any other
                    // storage error is rethrown. With the default 1200 seconds this allows roughly
                    // 240 attempts.
                    if (ex.RequestInformation.HttpStatusCode == 409 && ex.RequestInformation.ExtendedErrorInformation.ErrorCode.Equals(TableErrorCodeStrings.TableBeingDeleted))
                        Thread.Sleep(5000);
                    else
                        throw;
                }
            } while (TimeSpan.FromTicks((DateTime.Now - startTime).Ticks).TotalSeconds <= timeoutSec);

            // Reached only when the deletion is still in progress after the timeout.
            throw new Exception("Operation timeout: Table creation taking more than specified timeout limit. Please try again later.");
        }
    }
}

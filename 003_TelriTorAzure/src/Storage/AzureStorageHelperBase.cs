using System;
using TelriTor.Common.Cloud;
using Microsoft.WindowsAzure.Storage;
using TelriTor.Common;

namespace TelriTor.Azure.Storage
{
    /// <summary>
    /// Represents a base Azure storage helper
    /// </summary>
    public abstract class AzureStorageHelperBase: CloudStorageHelper
    {
        /// <summary>
        /// Insantiates a helper with the specified parameters
        /// </summary>
        /// <param name="type">The CludType</param>
        protected AzureStorageHelperBase(CloudType type):base(type)
        {
        }

        /// <summary>
        /// Executes an action with a result
        /// </summary>
        /// <typeparam name="T">Result type</typeparam>
        /// <param name="action">The action to execute</param>
        /// <param name="specs">The file spec</param>
        /// <returns></returns>
        protected object ExecuteAzureAction<T>(Func<FileSpecs, T> action, FileSpecs specs, Action cancelCleanupAction = null)
        {
            try
            {
                // Storage errors from the action are wrapped into one readable message.
                return base.ExecuteAction<T>(action, specs, cancelCleanupAction);
            }
            catch (StorageException ex)
            {
                ThrowStorageException(ex);
                // Never reached, since ThrowStorageException always throws; it only satisfies the
                // compiler's return rules.
                throw;
            }
        }

        /// <summary>
        /// Executes an action with continue on error flag only
        /// </summary>
        /// <param name="action">The action to execute</param>
        /// <param name="continueOnErr">The continue on error flag</param>
        protected void ExecuteAzureAction(Action<bool> action,
            bool continueOnErr,
            Action cancelCleanupAction = null)
        {
            // The bool is carried through FileSpecs so that the FileSpecs-based execute path can
            // be reused.
            FileSpecs specs = new FileSpecs() { ContinueOnError = continueOnErr };
            Action<FileSpecs> a = (specsIn) =>
            {
                action(specsIn.ContinueOnError);
                return;
            };
            ExecuteAzureAction(a, specs, cancelCleanupAction);
        }

        /// <summary>
        /// Executes an action
        /// </summary>
        /// <param name="action">The action to execute</param>
        /// <param name="specs">The file specs</param>
        protected void ExecuteAzureAction(Action<FileSpecs> action, FileSpecs specs, Action cancelCleanupAction = null)
        {
            try
            {
                base.ExecuteAction(action, specs, cancelCleanupAction);
            }
            catch (StorageException ex)
            {
                ThrowStorageException(ex);
                // Never reached; ThrowStorageException always throws.
                throw;
            }
        }

        /// <summary>
        /// Throws a storage exception
        /// </summary>
        /// <param name="ex">The exception</param>
        internal static void ThrowStorageException(StorageException ex)
        {
            var genEx = CloudStorageHelper.GetExceptionForExecute(ex);
            string realMsg = genEx.Message;
            string azureMsg=AzureStorageHelperUtils.GetStorageExceptionMessage(ex);
            // The original StorageException stays as the inner exception, so its status code and
            // request details can still be read.
            throw new Exception(realMsg + "\r\n" + azureMsg, ex); //This view more readable
        }
    }
}

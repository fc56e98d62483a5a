/*
 * Turns a storage exception into a multi-line message and rethrows it as a general exception that
 * keeps the original as its inner exception.
 */
using System;
using System.Text;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Table;
using TelriTor.Common.NoSql;

namespace TelriTor.Azure.Storage
{
    class AzureStorageHelperUtils
    {
        public static string GetStorageExceptionMessage(StorageException ex)
        {
            var sbErrDet = new StringBuilder();
            sbErrDet.AppendLine(ex.Message);

            if (ex.InnerException != null)
                sbErrDet.AppendLine("StorageException: " + ex.InnerException.Message);

            // Request details are added only when the service returned request information; the
            // status code and status message lines are then written even when those values are
            // empty.
            if (ex.RequestInformation != null)
            {
                if (ex.RequestInformation.ExtendedErrorInformation != null)
                    sbErrDet.AppendLine(" ExtendedMessage:" + ex.RequestInformation.ExtendedErrorInformation.ErrorMessage);

                if (ex.RequestInformation.Exception != null)
                    sbErrDet.AppendLine(" Exception:" + ex.RequestInformation.Exception.Message);

                sbErrDet.AppendLine(" HttpStatusCode:" + ex.RequestInformation.HttpStatusCode);
                sbErrDet.AppendLine(" HttpStatusMessage:" + ex.RequestInformation.HttpStatusMessage);


            }

            return sbErrDet.ToString();

        }

        public static void ThrowStorageException(StorageException ex)
        {
            // Passing the original as the inner exception keeps its type and stack trace available
            // to callers.
            throw new Exception(GetStorageExceptionMessage(ex), ex);
        }
    }
}

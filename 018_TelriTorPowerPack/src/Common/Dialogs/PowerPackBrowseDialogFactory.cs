/*
 * Creates browse dialogs for storage connections. Azure blob, Amazon S3, Redshift table and FTP or
 * SFTP types get their own dialog classes, and every other type goes to the shared
 * BrowseDialogFactory. GetBrowseDialogForStreamConnection turns a connection manager creation name
 * into one of these types. GetBrowseInputActionForStreamConnection wraps that lookup in a deferred
 * function, which builds the dialog, sets its path and fetches the connection each time it is
 * invoked.
 */
using System;
using TelriTor.Common;
using TelriTor.Common.Connectivity;
using TelriTor.Common.UI.Controls;
using TelriTor.Common.UI.Dialogs;
using TelriTor.Azure.UI;
using TelriTor.AWS.UI;
using TelriTor.IO.UI;

namespace TelriTor.PowerPack.Common.Dialogs
{
    public abstract class PowerPackBrowseDialogFactory
    {
        protected PowerPackBrowseDialogFactory()
        {
        }

        /// <summary>
        /// The returned delegate captures path, funGetConnection and creationName. No dialog is
        /// created and no connection is fetched until the delegate is called.
        /// </summary>
        public static Func<BrowseFormInputArg> GetBrowseInputActionForStreamConnection(string path, Func<IStreamConnection>funGetConnection, string creationName)
        {
            return delegate
            {
                BrowseFormInputArg browseFormInputArg = new BrowseFormInputArg();
                // A null creation name returns null, and so does an empty one (checked next). Only
                // a non-empty name reaches the dialog lookup.
                if (creationName == null)
                {
                    return null;
                }
                if (creationName.Length > 0)
                {
                    // A non-empty name other than "S3", "AzureBlob" or "FTP" makes this call
                    // throw, so the exception leaves the delegate instead of producing null.
                    IBrowserDialog browserDialog = PowerPackBrowseDialogFactory.GetBrowseDialogForStreamConnection(creationName);
                    browserDialog.FilePath = path;
                    // Dialogs for stream connections always load synchronously.
                    browseFormInputArg.UseAsyncLoading = false;
                    browseFormInputArg.BrowserDialog = browserDialog;
                    BrowseFormInputArg browseFormInputArg2 = browseFormInputArg;
                    // The connection is requested only after the dialog is set up. A new call to
                    // funGetConnection happens on every invocation.
                    IStreamConnection streamConnection = funGetConnection();
                    browseFormInputArg2.Connection = streamConnection;
                    return browseFormInputArg;
                }
                return null;
            };
        }

        /// <summary>
        /// S3 folder and file (and the Amazon storage path) share one dialog class, as do FTP and SFTP; the type is passed on so
        /// the dialog can tell them apart. Other types fall through to the shared factory.
        /// </summary>
        public static IBrowserDialog CreateBrowseDialog(BrowseDialogType type)
        {
            switch (type)
            {
                case BrowseDialogType.AzureBlob:
                    return new BrowseAzureBlob(type);

                case BrowseDialogType.S3File:
                case BrowseDialogType.S3Folder:
                case BrowseDialogType.AmazonStorage:
                    return new BrowseAmazonBlob(type);

                // The Redshift table list is the run-script form (a table picked, or created by
                // the script the argument holds).
                case BrowseDialogType.RedshiftTable:
                    return new BrowseRunScript(type);

                case BrowseDialogType.FtpFile:
                case BrowseDialogType.SftpFile:
                    return new BrowseFtpFile(type);

                default:
                    return BrowseDialogFactory.CreateBrowseDialog(type);
            }
        }

        /// <summary>
        /// Matching is exact and case-sensitive. For example, "S3" gives the S3 file dialog, while
        /// "s3" or "SFTP" falls through to the exception.
        /// </summary>
        public static IBrowserDialog GetBrowseDialogForStreamConnection(string connMgrCreationName)
        {
            if (connMgrCreationName == "S3")
            {
                return PowerPackBrowseDialogFactory.CreateBrowseDialog(BrowseDialogType.S3File);
            }
            if (connMgrCreationName == "AzureBlob")
            {
                return PowerPackBrowseDialogFactory.CreateBrowseDialog(BrowseDialogType.AzureBlob);
            }
            if (connMgrCreationName == "FTP")
            {
                return PowerPackBrowseDialogFactory.CreateBrowseDialog(BrowseDialogType.FtpFile);
            }
            throw new Exception("Unknown connection type e.g." + connMgrCreationName + ".");
        }
    }
}

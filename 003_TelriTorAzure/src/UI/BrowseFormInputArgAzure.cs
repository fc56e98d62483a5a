/*
 * Wraps an Azure storage connection and a path as cloud browse-form input, adding nothing to the
 * base type.
 */
using TelriTor.Common.UI;
using TelriTor.Common.UI.Dialogs;
using TelriTor.Common;
using TelriTor.Common.Connectivity;
using TelriTor.Azure.Storage;

namespace TelriTor.Azure.UI
{
    public class BrowseFormInputArgAzure : BrowseFormInputArgCloud
    {
        /// <summary>
        /// Passes both arguments unchanged to the base constructor, with no checks of its own.
        /// </summary>
        public BrowseFormInputArgAzure(AzureStorageConnection conn, string path)
            : base(conn, path)
        {
        }
    }
}

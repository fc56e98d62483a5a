// Written from its callers (the Redshift transfer page's stage path, BrowseAmazonBlob): browse-dialog
// input bound to an Amazon storage connection, as BrowseFormInputArgAzure is for Azure.
using TelriTor.AWS.Storage;
using TelriTor.Common.UI.Dialogs;

namespace TelriTor.AWS.UI
{
    public class BrowseFormInputArgAmazon : BrowseFormInputArgCloud
    {
        public BrowseFormInputArgAmazon(AmazonStorageConnection conn, string path)
            : base(conn, path)
        {
        }
    }
}

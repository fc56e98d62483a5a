// Stand-in for Microsoft.Data.OData (not served): only the type AzureStorageConnection names.
namespace Microsoft.Data.OData
{
    public enum ODataVersion
    {
    }
}

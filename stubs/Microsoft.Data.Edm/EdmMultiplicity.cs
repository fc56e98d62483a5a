// Stand-in for Microsoft.Data.Edm (not served): only the value AzureStorageConnection names.
namespace Microsoft.Data.Edm
{
    public enum EdmMultiplicity
    {
        Many
    }
}
